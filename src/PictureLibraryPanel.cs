/*
 * Drives a four-tab gallery of a solution's pictures: renders, screenshots, CAD drawings and
 * videos. Open clears the tab contents and asks CUserInterface for the photo list.
 * createGObjByData then receives the JSON and sorts its RoomImage entries by Type into four lists,
 * and CreatePicture builds one PictureLibraryNode per entry under each tab's content transform.
 * Unfinished renders and CAD conversions keep their progress Text in dictionaries, so
 * setCurRenderProgress can update them later and swap in the finished thumbnail. Selection mode
 * collects image IDs for deletion, and clicking a node opens a viewer, a video preview or a web
 * page depending on its type; Close resets the tabs and stops the thumbnail downloads kept in
 * Coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Font = UnityEngine.Font;
using Image = UnityEngine.UI.Image;
using Rect = UnityEngine.Rect;

/// <summary>
/// // Content类型 0普通图片 1室内图片 2室外图片 3全景图
/// </summary>
public class PictureLibraryPanel : UIBase
{
    /// <summary>
    /// Tells Create which tab it is filling; the value only decides which URL list receives each
    /// image path.
    /// </summary>
    public enum libraryType
    {
        picture,
        render,
        cad,
        video,
    }

    public string CloudPanorama { get; private set; }

    /// <summary>
    /// closeBtn leaves selection mode before closing, editorBtn toggles EditorState, and delBtn is
    /// shown only while EditorState is true.
    /// </summary>
    public Button closeBtn;
    public Button editorBtn;
    public Button delBtn;

    /// <summary>
    /// Each tab has a button and a background Image. The active tab's background gets btnBGSprite
    /// and the other three get null.
    /// </summary>
    public Button RenderBtn; //new
    public Image RenderBtnBGImg; //new
    public Button ShotBtn;
    public Image ShotBtnBGImg;
    public Button CADshotBtn;
    public Image CADshotBtnBGImg;
    public Button VideoBtn;
    public Image VideoBtnBGImg;


    /// <summary>
    /// Label colour for inactive tabs; the active tab uses ZFTools.ThemBlack with SemiboldFont
    /// instead.
    /// </summary>
    Color TextColor = new Color(0.4f, 0.4f, 0.4f);
    public Font RegularFont;
    public Font SemiboldFont;
    /// <summary>
    /// Underline that is moved and scaled with DOTween to sit under the active tab.
    /// </summary>
    public Transform GreenLine;

    /// <summary>
    /// One parent per tab. Each tab handler and Close leave exactly one of them active, and the
    /// handlers test the active one to ignore repeat clicks.
    /// </summary>
    public GameObject RenderParent;
    public ScrollRect RenderScrollRect;
    public GameObject ShotParent;
    public ScrollRect ShotScrollRect;
    public GameObject CADshotParent;
    public ScrollRect CADshotScrollRect;
    public GameObject VideoParent;
    public ScrollRect VideoScrollRect;

    public Sprite btnBGSprite;

    /// <summary>
    /// Containers that receive the instantiated nodes; Open and Refresh destroy all their children
    /// before rebuilding.
    /// </summary>
    public Transform renderImageContent;
    public Transform pictureImageContent;
    public Transform cadImageContent;
    public Transform videoImageContent;

    /// <summary>
    /// Empty-state placeholders that CreatePicture shows when the matching list has no entries.
    /// </summary>
    public GameObject NoPhotoRender;
    public GameObject NoPhotoShot;
    public GameObject NoPhotoCAD;
    public GameObject NoPhotoVideo;

    /// <summary>
    /// Instantiated once per RoomImage; Create adds a PictureLibraryNode when the instance lacks
    /// one.
    /// </summary>
    public GameObject picturePrefab;
    /// <summary>
    /// Floating text label placed next to an info button by showOrHiddenLightPackageInfoLabel.
    /// </summary>
    public GameObject infoLabel;

    //记录已勾选的图片
    List<string> deleteGUID = new List<string>();

    /// <summary>
    /// Entries from the parsed library, split by Type: 0 goes to pictureImage, 1 to 5 to
    /// renderImage, 6 to CADImage and 7 to 9 to VideoImage. DeleteCallBack and setCurRenderProgress
    /// edit these lists in place, and Refresh rebuilds the nodes from them.
    /// </summary>
    List<RoomImage> renderImage = new List<RoomImage>();
    List<RoomImage> pictureImage = new List<RoomImage>();
    List<RoomImage> CADImage = new List<RoomImage>();
    List<RoomImage> VideoImage = new List<RoomImage>();

    /// <summary>
    /// Nodes built from the lists above, in the same order as their list. Create clears and refills
    /// each one, and EditorState walks them.
    /// </summary>
    List<PictureLibraryNode> _renderNode = new List<PictureLibraryNode>();
    List<PictureLibraryNode> _picNode = new List<PictureLibraryNode>();
    List<PictureLibraryNode> _cadNode = new List<PictureLibraryNode>();
    List<PictureLibraryNode> _videoNode = new List<PictureLibraryNode>();

    /// <summary>
    /// Small-image URL of the solution's main photo. Nodes whose SmallImageUrl equals it get
    /// isMainImage, which keeps screenshot and CAD nodes out of selection. SetMainImage fills it
    /// lazily and Close empties it.
    /// </summary>
    private string mainImageSmallURL = string.Empty;

    /// <summary>
    /// Full-size image paths per tab, each path stored once by Create; for renders, panoramas (Type
    /// 3) are left out.
    /// </summary>
    List<string> pictureUrl = new List<string>();
    List<string> renderUrl = new List<string>();
    List<string> cadUrl = new List<string>();
    List<string> videoUrl = new List<string>();

    /// <summary>
    /// Every thumbnail download is added here before it starts, so Close can stop them all; the
    /// list only shrinks in Close.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    /// <summary>
    /// Progress Text of each unfinished render, keyed by CloudRenderID, and of each unfinished CAD
    /// conversion, keyed by imageID. Create overwrites an entry when the same key is built again,
    /// and nothing in this class removes entries. A Text destroyed by a rebuild compares equal to
    /// null under Unity's equality, and setCurRenderProgress checks for that.
    /// </summary>
    Dictionary<int, Text> curRenderGObj = new Dictionary<int, Text>(); //记录正在渲染的效果图
    Dictionary<string, Text> curCADGObj = new Dictionary<string, Text>(); //记录正在渲染的效果图

    bool editorState;

    /// <summary>
    /// Guid of the whole-house tour request in flight. Null means there is none or it was
    /// cancelled, and it makes the generation callback return early.
    /// </summary>
    private string CurKrPanoGuid = null; // 记录当前全屋漫游的GUID

    /// <summary>
    /// Selection mode for deletion. A change shows or hides the select control on each deletable
    /// node: renders and videos only when they have an imagePath, and screenshots and CAD only when
    /// they are not the main image. Any change also empties deleteGUID, so entering or leaving the
    /// mode drops earlier ticks.
    /// </summary>
    public bool EditorState
    {
        get => editorState;
        set
        {
            // Setting the same value again returns here, so deleteGUID and the button label stay
            // unchanged.
            if (editorState == value) return; //重复打开 关闭

            // The label flips between the localized cancel text and the localized select text.
            editorBtn.GetComponentInChildren<Text>().text = value ? MultilingualController.GetLocalizationStringByKey("取消") : MultilingualController.GetLocalizationStringByKey("选择");
            for (int i = 0; i < _renderNode.Count; i++)
            {
                if (!string.IsNullOrEmpty(_renderNode[i].imagePath))
                    _renderNode[i].SelectImageState(value);
            }

            for (int i = 0; i < _picNode.Count; i++)
            {
                if (!_picNode[i].isMainImage)
                    _picNode[i].SelectImageState(value);
            }

            for (int i = 0; i < _cadNode.Count; i++)
            {
                if (!_cadNode[i].isMainImage)
                    _cadNode[i].SelectImageState(value);
            }

            for (int i = 0; i < _videoNode.Count; i++)
            {
                if (!string.IsNullOrEmpty(_videoNode[i].imagePath))
                    _videoNode[i].SelectImageState(value);
            }

            deleteGUID.Clear();
            //按钮禁用 启用
            delBtn.gameObject.SetActive(value);

            editorState = value;
        }
    }

    /// <summary>
    /// Wires every button listener once. Each tab handler follows the same steps: ignore a click on
    /// the tab already shown, and leave selection mode so ticks from another tab are not deleted.
    /// It then shows only its own parent, restyles the four labels, moves the underline and sets
    /// the active background.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // Leaving selection mode first hides delBtn and clears the ticked IDs before the panel
            // closes.
            if (EditorState) EditorState = false;
            Close();
        });

        RenderBtn.onClick.AddListener(() => //new
        {
            // A click on the open tab does nothing, which also leaves selection mode on.
            if (RenderParent.activeSelf) return; //重复打开  返回   

            if (EditorState) EditorState = false; //编辑打开状态 点击切换 清除所有打开节点

            RenderParent.SetActive(true);
            ShotParent.SetActive(false);
            CADshotParent.SetActive(false);
            VideoParent.SetActive(false);
            RenderBtn.GetComponentInChildren<Text>().color = ZFTools.ThemBlack;
            ShotBtn.GetComponentInChildren<Text>().color = TextColor;
            CADshotBtn.GetComponentInChildren<Text>().color = TextColor;
            VideoBtn.GetComponentInChildren<Text>().color = TextColor;
            RenderBtn.GetComponentInChildren<Text>().font = SemiboldFont;
            ShotBtn.GetComponentInChildren<Text>().font = RegularFont;
            CADshotBtn.GetComponentInChildren<Text>().font = RegularFont;
            VideoBtn.GetComponentInChildren<Text>().font = RegularFont;
            // The underline slides and rescales over 0.2 seconds. Close reuses this render-tab x
            // of -332.
            GreenLine.DOLocalMoveX(-332, 0.2f);
            GreenLine.DOScaleX(1f, 0.2f);

            RenderBtnBGImg.sprite = btnBGSprite;
            ShotBtnBGImg.sprite = null;
            CADshotBtnBGImg.sprite = null;
            VideoBtnBGImg.sprite = null;
        });
        // Same sequence for the screenshot tab, which shows pictureImage entries (Type 0).
        ShotBtn.onClick.AddListener(() =>
        {
            if (ShotParent.activeSelf) return; //重复打开  返回   

            if (EditorState) EditorState = false; //编辑打开状态 点击切换 清除所有打开节点
            RenderParent.SetActive(false);
            CADshotParent.SetActive(false);
            ShotParent.SetActive(true);
            VideoParent.SetActive(false);
            ShotBtn.GetComponentInChildren<Text>().color = ZFTools.ThemBlack;
            RenderBtn.GetComponentInChildren<Text>().color = TextColor;
            CADshotBtn.GetComponentInChildren<Text>().color = TextColor;
            VideoBtn.GetComponentInChildren<Text>().color = TextColor;
            RenderBtn.GetComponentInChildren<Text>().font = RegularFont;
            ShotBtn.GetComponentInChildren<Text>().font = SemiboldFont;
            CADshotBtn.GetComponentInChildren<Text>().font = RegularFont;
            VideoBtn.GetComponentInChildren<Text>().font = RegularFont;
            GreenLine.DOLocalMoveX(-157, 0.2f);
            GreenLine.DOScaleX(0.6923077f, 0.2f);

            RenderBtnBGImg.sprite = null;
            ShotBtnBGImg.sprite = btnBGSprite;
            CADshotBtnBGImg.sprite = null;
            VideoBtnBGImg.sprite = null;
        });
        // Same sequence for the CAD tab, which shows Type 6 entries.
        CADshotBtn.onClick.AddListener(() =>
        {
            if (CADshotParent.activeSelf) return; //重复打开  返回   

            if (EditorState) EditorState = false; //编辑打开状态 点击切换 清除所有打开节点
            CADshotParent.SetActive(true);
            RenderParent.SetActive(false);
            ShotParent.SetActive(false);
            VideoParent.SetActive(false);
            ShotBtn.GetComponentInChildren<Text>().color = TextColor;
            RenderBtn.GetComponentInChildren<Text>().color = TextColor;
            CADshotBtn.GetComponentInChildren<Text>().color = ZFTools.ThemBlack;
            VideoBtn.GetComponentInChildren<Text>().color = TextColor;
            RenderBtn.GetComponentInChildren<Text>().font = RegularFont;
            ShotBtn.GetComponentInChildren<Text>().font = RegularFont;
            CADshotBtn.GetComponentInChildren<Text>().font = SemiboldFont;
            VideoBtn.GetComponentInChildren<Text>().font = RegularFont;
            GreenLine.DOLocalMoveX(20, 0.2f);
            GreenLine.DOScaleX(1.2307693f, 0.2f);

            RenderBtnBGImg.sprite = null;
            ShotBtnBGImg.sprite = null;
            CADshotBtnBGImg.sprite = btnBGSprite;
            VideoBtnBGImg.sprite = null;
        });
        // Same sequence for the video tab, which shows Type 7 to 9 entries.
        VideoBtn.onClick.AddListener(() =>
        {
            if (VideoParent.activeSelf) return; //重复打开  返回   

            if (EditorState) EditorState = false; //编辑打开状态 点击切换 清除所有打开节点
            CADshotParent.SetActive(false);
            RenderParent.SetActive(false);
            ShotParent.SetActive(false);
            VideoParent.SetActive(true);
            ShotBtn.GetComponentInChildren<Text>().color = TextColor;
            RenderBtn.GetComponentInChildren<Text>().color = TextColor;
            CADshotBtn.GetComponentInChildren<Text>().color = TextColor;
            VideoBtn.GetComponentInChildren<Text>().color = ZFTools.ThemBlack;
            RenderBtn.GetComponentInChildren<Text>().font = RegularFont;
            ShotBtn.GetComponentInChildren<Text>().font = RegularFont;
            CADshotBtn.GetComponentInChildren<Text>().font = RegularFont;
            VideoBtn.GetComponentInChildren<Text>().font = SemiboldFont;
            GreenLine.DOLocalMoveX(197, 0.2f);
            GreenLine.DOScaleX(1.2307693f, 0.2f);

            RenderBtnBGImg.sprite = null;
            ShotBtnBGImg.sprite = null;
            CADshotBtnBGImg.sprite = null;
            VideoBtnBGImg.sprite = btnBGSprite;
        });

        // Only toggles the flag; the EditorState setter does the node and button work.
        editorBtn.onClick.AddListener(() => { EditorState = !EditorState; });
        // Deletes every ticked image. The IDs are sent to the host joined by underscores, so IDs a
        // and b become "a_b". The same IDs are then removed locally and the panel is rebuilt.
        delBtn.onClick.AddListener(() =>
        {
            //发送删除数组
            string[] arr = deleteGUID.ToArray();
            string joinedString = string.Join("_", arr);

            CUserInterface.userInterface.fnDeleteSolutionTexture(joinedString);
            // DeleteCallBack reads deleteGUID itself, so the list may be cleared only after it
            // returns. DeleteCallBack also rebuilds the nodes through Refresh.
            DeleteCallBack(deleteGUID, 2);
            deleteGUID.Clear();
            // The setter runs because editorState is still true, so the rebuilt nodes get their
            // select controls hidden and delBtn is hidden.
            EditorState = false;
        });
        //默认禁用
        delBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds the main photo's small URL in the current solution's textures, and only when none is
    /// cached yet. The loop does not stop at the first hit, so if several textures are flagged as
    /// main, the last one wins. With none flagged, the field stays empty and no node becomes main.
    /// </summary>
    void SetMainImage()
    {
        if (string.IsNullOrEmpty(mainImageSmallURL))
        {
            for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
            {
                if (ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto)
                {
                    mainImageSmallURL = ShareMethods.currentProgramData.solutionTextures[i].SmallImageUrl;
                }
            }
        }
    }

    /// <summary>
    /// Resets the panel for a fresh load: it clears every tab's nodes and data lists, then asks the
    /// host for the photo list, whose data reaches createGObjByData. Orbit rotation of the 3D
    /// camera is switched off while the panel is open, and Close switches it back on.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        UnityToPC.unityToPC.OpenEffectPictureLibraryType = 0;
        if (GlobalObject.camera3D != null && ShareMethods.is3D)
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        if (renderImageContent.childCount > 0)
        {
            // Children are destroyed from the last index down with DestroyImmediate, so childCount
            // drops at once and the indices still to visit stay valid.
            for (int i = renderImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(renderImageContent.GetChild(i).gameObject);
            }
        }

        if (pictureImageContent.childCount > 0)
        {
            for (int i = pictureImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(pictureImageContent.GetChild(i).gameObject);
            }
        }

        if (cadImageContent.childCount > 0)
        {
            for (int i = cadImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(cadImageContent.GetChild(i).gameObject);
            }
        }

        if (videoImageContent.childCount > 0)
        {
            for (int i = videoImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(videoImageContent.GetChild(i).gameObject);
            }
        }

        // Node lists are not cleared here; Create clears each one when it rebuilds that tab.
        renderImage.Clear();
        pictureImage.Clear();
        CADImage.Clear();
        VideoImage.Clear();
        pictureUrl.Clear();
        renderUrl.Clear();
        cadUrl.Clear();
        videoUrl.Clear();
        // The request is sent only after the lists are empty, so entries added by createGObjByData
        // are not mixed with the previous ones.
        CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");

        // Tab backgrounds are reset to show the render tab as active, and each placeholder gets
        // the localized empty-state sprite.
        RenderBtnBGImg.sprite = btnBGSprite;
        ShotBtnBGImg.sprite = null;
        CADshotBtnBGImg.sprite = null;
        VideoBtnBGImg.sprite = null;
        NoPhotoRender.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
        NoPhotoShot.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
        NoPhotoCAD.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
        NoPhotoVideo.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
    }

    /// <summary>
    /// 显示或隐藏灯光包详细信息文字标签,同时计算设置label的相对位置
    /// </summary>
    /// <param name="isShow"></param>
    public void showOrHiddenLightPackageInfoLabel(bool isShow, GameObject infoBtnGObj, int cloudRenderID)
    {
        // Places the label at the info button. The button's world position becomes a screen point
        // with no camera, that point is mapped into the label parent's local space using the
        // PCCanvas camera, and the label is offset 10 right and 20 up. The text comes from the
        // light package recorded for cloudRenderID; if none is recorded, the label keeps its
        // previous text.
        infoLabel.SetActive(isShow);
        if (isShow)
        {
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(null, infoBtnGObj.GetComponent<RectTransform>().position);
            Vector2 localPos;
            // The position is set only when the mapping succeeds; otherwise the label stays where
            // it last was.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(infoLabel.transform.parent.GetComponent<RectTransform>(), screenPos, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out localPos))
            {
                infoLabel.GetComponent<RectTransform>().localPosition = new Vector3(localPos.x + 10f, localPos.y + 20f, 0);
            }

            if (ShareMethods.shareMethods.renderedImageLightPackageDic.ContainsKey(cloudRenderID))
            {
                int tempPackageID = ShareMethods.shareMethods.renderedImageLightPackageDic[cloudRenderID];
                infoLabel.GetComponentInChildren<Text>().text = ShareMethods.returnLightPackageStringByID(tempPackageID);
            }
        }
    }

    /// <summary>
    /// Stores the photo-list JSON in JsonValue. RLibray parses that string again on every read, so
    /// each loop step deserializes the whole library and adds an object from its own parse. Entries
    /// are appended, so Open must have emptied the lists first or the same images appear twice.
    /// </summary>
    public void createGObjByData(string str)
    {
        JsonValue = str;
        for (int i = 0; i < RLibray.RoomImages.Count; i++)
        {
            // Type 0 is a screenshot and 1 to 5 belong to the render tab, including panoramas (3)
            // and whole-house tours (5). Type 6 is CAD and 7 to 9 are videos; any other value is
            // skipped.
            switch (RLibray.RoomImages[i].Type)
            {
                case 0:
                    pictureImage.Add(RLibray.RoomImages[i]);
                    break;
                case 1:
                    renderImage.Add(RLibray.RoomImages[i]);
                    break;
                case 2:
                    renderImage.Add(RLibray.RoomImages[i]);
                    break;
                case 3:
                    renderImage.Add(RLibray.RoomImages[i]);
                    break;
                case 4:
                    renderImage.Add(RLibray.RoomImages[i]);
                    break;
                case 5:
                    renderImage.Add(RLibray.RoomImages[i]);
                    break;
                case 6:
                    CADImage.Add(RLibray.RoomImages[i]);
                    break;
                case 7:
                    VideoImage.Add(RLibray.RoomImages[i]);
                    break;
                case 8:
                    VideoImage.Add(RLibray.RoomImages[i]);
                    break;
                case 9:
                    VideoImage.Add(RLibray.RoomImages[i]);
                    break;
            }
        }

        CreatePicture();
    }

    /// <summary>
    /// Builds all four tabs from the current lists. SetMainImage runs first because Create compares
    /// each SmallImageUrl with mainImageSmallURL.
    /// </summary>
    void CreatePicture()
    {
        SetMainImage();
        NoPhotoRender.SetActive(renderImage.Count == 0);
        NoPhotoShot.SetActive(pictureImage.Count == 0);
        NoPhotoCAD.SetActive(CADImage.Count == 0);
        NoPhotoVideo.SetActive(VideoImage.Count == 0);
        Create(libraryType.picture, pictureImage, pictureImageContent, _picNode);
        Create(libraryType.render, renderImage, renderImageContent, _renderNode);
        Create(libraryType.cad, CADImage, cadImageContent, _cadNode);
        Create(libraryType.video, VideoImage, videoImageContent, _videoNode);
        // Scrolling is enabled only for more than three entries, so a tab with 3 items stays fixed
        // and one with 4 scrolls.
        if (pictureImage.Count > 3) ShotScrollRect.vertical = true;
        else ShotScrollRect.vertical = false;
        if (renderImage.Count > 3) RenderScrollRect.vertical = true;
        else RenderScrollRect.vertical = false;
        if (CADImage.Count > 3) CADshotScrollRect.vertical = true;
        else CADshotScrollRect.vertical = false;
        if (VideoImage.Count > 3) VideoScrollRect.vertical = true;
        else VideoScrollRect.vertical = false;
    }

    /// <summary>
    /// Builds one node per RoomImage under parent and refills tempNode in the same order. For each
    /// entry it copies the identifiers to the node, copies or downloads the thumbnail and records
    /// the full path in the tab's URL list. It also shows progress for unfinished work, labels the
    /// type and moves unfinished renders to the top.
    /// </summary>
    void Create(libraryType _libraryType, List<RoomImage> list, Transform parent, List<PictureLibraryNode> tempNode)
    {
        tempNode.Clear();
        // number counts only non-panorama entries. The object name carries it, and
        // ClickPictureBacak parses the name as an int.
        int number = 0;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(picturePrefab, parent);
            //渲染
            if (list[i].Type != 3)
            {
                go.name = number.ToString();
                number++;
            }
            else //全景图
            {
                // Panoramas are named by list index followed by "110", so index 2 gives "2110",
                // which still parses as an int.
                go.name = i.ToString() + "110";
            }

            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;

            PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();
            if (node == null) node = go.AddComponent<PictureLibraryNode>();

            node.cloudRenderID = list[i].CloudRenderID;

            node.index = i;
            node.guid = list[i].imageID;
            node.soltionGuid = list[i].HouseGUID;
            node.roomgGUid = list[i].RoomGUID;
            node.type = list[i].Type; //类型区分
            node.imagePath = list[i].imagepath;
            // Removing before adding keeps a single ClickPictureBacak subscription even if the
            // node was set up before.
            node.CallBack -= ClickPictureBacak;
            node.CallBack += ClickPictureBacak;
            node.LoadText.GetComponentInChildren<Text>().text = "";

            // A thumbnail is shown for screenshots (0) and tours (5) at any progress, and for
            // other types only at progress 100. Unfinished entries keep the prefab's placeholder
            // image.
            if (list[i].SmallImageUrl != null && (node.type == 0 || node.type == 5 || list[i].CloudRenderProgress == 100))
            {
                string fileName = Path.GetFileName((list[i].SmallImageUrl)); //获取文件名
                // Screenshots whose file name is cached in PCController are copied pixel by pixel
                // into a new texture instead of being downloaded. The cache key is the last path
                // segment of SmallImageUrl.
                if (node.type == 0 && PCController.pcController.pcPictureLibaryCutImageDic.ContainsKey(fileName))
                {
                    Texture2D tempTexture2D = new Texture2D(PCController.pcController.pcPictureLibaryCutImageDic[fileName].width, PCController.pcController.pcPictureLibaryCutImageDic[fileName].height);
                    tempTexture2D.SetPixels(PCController.pcController.pcPictureLibaryCutImageDic[fileName].GetPixels());
                    tempTexture2D.Apply();
                    Sprite sd = Sprite.Create(tempTexture2D, new Rect(0, 0, tempTexture2D.width, tempTexture2D.height), new Vector2(0.5f, 0.5f));
                    if (node.ImageShow != null)
                    {
                        // Fits the image inside a 243 by 154 box and keeps its aspect ratio. A 400
                        // by 200 image gives a height of 200*243/400 = 121.5, which fits, so its
                        // size is 243 by 121.5. A 300 by 250 image gives 202.5, which is too tall,
                        // so its width becomes 300*154/250 = 184.8 and its size 184.8 by 154.
                        Vector2 targetSize = new Vector2(243, 154);
                        if (tempTexture2D.width > tempTexture2D.height)
                        {
                            float tempHeight = (tempTexture2D.height * targetSize.x / tempTexture2D.width);
                            if (tempHeight > targetSize.y)
                            {
                                node.ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(tempTexture2D.width * targetSize.y / tempTexture2D.height, targetSize.y);
                            }
                            else
                            {
                                node.ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSize.x, tempHeight);
                            }
                        }
                        else
                        {
                            // Portrait or square images are scaled to a height of 154, so a 100 by
                            // 200 image becomes 77 by 154.
                            float tempWidth = (tempTexture2D.width * targetSize.y / tempTexture2D.height);
                            if (tempWidth > targetSize.x)
                            {
                                node.ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSize.x, tempTexture2D.height * targetSize.x / tempTexture2D.width);
                            }
                            else
                            {
                                node.ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(tempWidth, targetSize.y);
                            }
                        }

                        node.ImageShow.sprite = sd;
                    }

                    // On this branch the spinner is hidden at once; on the download branch the
                    // coroutine hides it only after a successful load.
                    if (node.LoadingImage != null) node.LoadingImage.SetActive(false);
                }
                else
                {
                    // The enumerator is stored before StartCoroutine, so Close can stop that same
                    // instance.
                    Coroutines.Add(PictureLibraryPanelLoadSprite(list[i].SmallImageUrl, node.ImageShow, node.LoadingImage));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                }

                // The main-photo flag is set only inside the thumbnail branch, so entries without
                // a shown thumbnail keep whatever isMainImage the node already had.
                if (list[i].SmallImageUrl == mainImageSmallURL)
                {
                    node.isMainImage = true;
                }
                else
                {
                    node.isMainImage = false;
                }
            }

            // Only non-empty paths are recorded, and each path only once per tab.
            if (!string.IsNullOrEmpty(list[i].imagepath))
            {
                switch (_libraryType)
                {
                    case libraryType.render:
                        if (list[i].Type != 3 && !renderUrl.Contains(list[i].imagepath))
                            renderUrl.Add(list[i].imagepath);

                        break;
                    case libraryType.picture:
                        if (!pictureUrl.Contains(list[i].imagepath))
                            pictureUrl.Add(list[i].imagepath);
                        break;
                    case libraryType.cad:
                        if (!cadUrl.Contains(list[i].imagepath))
                            cadUrl.Add(list[i].imagepath);
                        break;
                    case libraryType.video:
                        if (!videoUrl.Contains(list[i].imagepath))
                            videoUrl.Add(list[i].imagepath);
                        break;
                }
            }

            // Same remove-then-add pattern for the selection callback, so a node reports ticks
            // once.
            node.SelectCallBack -= ClickPictureSelectBack;
            node.SelectCallBack += ClickPictureSelectBack;

            Text temp = node.LoadText.GetComponentInChildren<Text>();
            temp.fontSize = 25;

            //设置百分比
            if (list[i].Type != 0 && list[i].Type != 5 && list[i].CloudRenderProgress < 100)
            {
                // Unfinished work of every type except 0 and 5 shows an overlay. A non-zero
                // progress shows a percentage such as "40%". Zero shows a localized waiting text,
                // which reads as generating for CAD (Type 6) and as rendering for the other types.
                temp.transform.parent.gameObject.SetActive(true);

                if (list[i].CloudRenderProgress != 0)
                {
                    temp.text = list[i].CloudRenderProgress + "%";
                }
                else if (list[i].Type > 0) //如果是效果图
                {
                    if (list[i].Type == 5 || list[i].Type == 6)
                    {
                        temp.text = MultilingualController.GetLocalizationStringByKey("正在生成...");
                    }
                    else
                    {
                        temp.text = MultilingualController.GetLocalizationStringByKey("正在渲染...");
                    }
                }

                // CAD conversions are tracked by imageID and all other entries by CloudRenderID,
                // matching the keys setCurRenderProgress receives. A rebuilt node replaces the
                // stored Text for the same key.
                if (list[i].Type == 6)
                {
                    if (!curCADGObj.ContainsKey(list[i].imageID)) //如果字典没有
                    {
                        curCADGObj.Add(list[i].imageID, temp);
                    }
                    else
                    {
                        curCADGObj[list[i].imageID] = temp;
                    }
                }
                else
                {
                    if (!curRenderGObj.ContainsKey(list[i].CloudRenderID)) //如果字典没有
                    {
                        curRenderGObj.Add(list[i].CloudRenderID, temp);
                    }
                    else
                    {
                        curRenderGObj[list[i].CloudRenderID] = temp;
                    }
                }
            }


            // The type badge is shown and then hidden again for screenshots.
            // ZFTools.ReturnImageType gives the badge text, and the tip names the viewer that a
            // click opens.
            node.ShowType.transform.parent.gameObject.SetActive(true);
            Text tip = node.ShowBigTip.GetComponentInChildren<Text>();

            switch (node.type)
            {
                case 0:
                    node.ShowType.transform.parent.gameObject.SetActive(false);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看大图");
                    break;
                case 1:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看大图");
                    break;
                case 2:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看大图");
                    break;
                case 3: //全景图
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看全景图"); ///设置字符
                    break;
                case 4:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看大图");
                    break;
                case 5:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看全屋漫游");
                    break;
                case 6:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看CAD");
                    break;
                case 7:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看视频");
                    break;
                case 8:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看视频");
                    break;
                case 9:
                    node.ShowType.text = ZFTools.ReturnImageType(node.type);
                    tip.text = MultilingualController.GetLocalizationStringByKey("查看视频");
                    break;
            }

            // Unfinished renders of Type 1 to 4 move to the first sibling position. Entries are
            // handled in list order, so the last unfinished one ends up at the very top.
            if (node.type > 0 && node.type < 5 && list[i].CloudRenderProgress < 100)
            {
                go.transform.SetSiblingIndex(0);
            }

            tempNode.Add(node);
        }
    }

    #region 根据云渲染ID,设置渲染进度

    /// <summary>
    /// Applies a progress report to the matching placeholder. A render is found by setData.RenderID
    /// in curRenderGObj, and a CAD conversion by loadingimageURL used as its imageID in curCADGObj.
    /// Both checks run, so one call can update a render and a CAD entry. At 100 or more the overlay
    /// is hidden, the RoomImage and node take the final URLs and the thumbnail is downloaded. Below
    /// 100 the text shows a queue message for status 0 or the percentage otherwise.
    /// </summary>
    public void setCurRenderProgress(string loadingimageURL, int status, SetRenderProgressData setData)
    {
        if (curRenderGObj.Count > 0 && curRenderGObj.Keys.Contains(setData.RenderID))
        {
            // A Text destroyed by Open or Refresh compares equal to null under Unity's equality,
            // so reports for nodes that no longer exist are ignored here.
            if (curRenderGObj[setData.RenderID] != null)
            {
                Text tempRenderContent = curRenderGObj[setData.RenderID];
                tempRenderContent.fontSize = 25;

                if (setData.RenderProgress >= 100) //隐藏遮罩层 设置图片
                {
                    //隐藏遮罩层
                    GameObject tempGameObject = ShareMethods.GetSubGameObjectBySubName(tempRenderContent.gameObject, "mask");
                    // The mask child is looked up by name under the Text and is optional.
                    if (tempGameObject != null)
                        tempGameObject.SetActive(false);
                    tempRenderContent.transform.parent.gameObject.SetActive(false);

                    //更新对应的渲染状态
                    int tempType = 0;
                    string tempRecordImageGUID = "";
                    string tempRecordRoomGUID = "";
                    string tempRecordSolutionGUID = "";
                    // Every matching RoomImage is updated, so the list data match the finished
                    // render when Refresh rebuilds. If several entries share the ID, the last one
                    // supplies the identifiers copied to the node.
                    foreach (RoomImage tempRoomImages in renderImage)
                    {
                        if (tempRoomImages.CloudRenderID == setData.RenderID)
                        {
                            tempRoomImages.CloudRenderProgress = 100;
                            tempRoomImages.imagepath = setData.ImageURL;
                            tempRoomImages.SmallImageUrl = setData.SmallImageURL;
                            tempType = tempRoomImages.Type;
                            tempRecordImageGUID = tempRoomImages.imageID;
                            tempRecordRoomGUID = tempRoomImages.RoomGUID;
                            tempRecordSolutionGUID = tempRoomImages.HouseGUID;
                        }
                    }

                    //设置图片
                    foreach (PictureLibraryNode tempPictureLibraryNode in _renderNode)
                    {
                        // Only the first node carrying the render ID is updated.
                        if (tempPictureLibraryNode.cloudRenderID == setData.RenderID)
                        {
                            tempPictureLibraryNode.imagePath = setData.ImageURL;
                            tempPictureLibraryNode.guid = tempRecordImageGUID;
                            tempPictureLibraryNode.roomgGUid = tempRecordRoomGUID;
                            tempPictureLibraryNode.soltionGuid = tempRecordSolutionGUID;
                            Coroutines.Add(PictureLibraryPanelLoadSprite(setData.SmallImageURL, tempPictureLibraryNode.ImageShow, tempPictureLibraryNode.LoadingImage));
                            StartCoroutine(Coroutines[Coroutines.Count - 1]);
                            // Panoramas (Type 3) get their thumbnail, but their URL is not added
                            // to renderUrl, the same rule Create applies.
                            if (tempType == 3) break; //如果是全景图的话,不把全景图加到料仓
                            renderUrl.Add(setData.ImageURL); //加入url
                            break;
                        }
                    }
                }
                else
                {
                    // Below 100 the overlay stays visible while the text is updated.
                    tempRenderContent.transform.parent.gameObject.SetActive(true);

                    //如果状态进度为0，则提示排队中,请稍等
                    if (status == 0)
                    {
                        tempRenderContent.text = MultilingualController.GetLocalizationStringByKey("排队中,请稍等");
                    }
                    else
                    {
                        tempRenderContent.text = setData.RenderProgress + "%";
                    }


                    // A non-empty loadingimageURL is a preview of the render in progress. It is
                    // downloaded into loadingServeImage only while that image still shows
                    // DefualtLoadSprite, so once the preview has replaced it, later reports skip
                    // the download. No spinner is passed, so none is hidden.
                    if (!string.IsNullOrEmpty(loadingimageURL))
                    {
                        foreach (PictureLibraryNode tempPictureLibraryNode in _renderNode)
                        {
                            if (tempPictureLibraryNode.cloudRenderID == setData.RenderID)
                            {
                                if (tempPictureLibraryNode.loadingServeImage.sprite == tempPictureLibraryNode.DefualtLoadSprite)
                                {
                                    Coroutines.Add(PictureLibraryPanelLoadSprite(loadingimageURL, tempPictureLibraryNode.loadingServeImage, null));
                                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                                }

                                break;
                            }
                        }
                    }
                }
            }
        }

        #region 3D转CAD渲染进度

        //3D转CAD
        if (curCADGObj.Count > 0 && curCADGObj.Keys.Contains(loadingimageURL))
        {
            // CAD branch: it follows the same steps as renders but is keyed by imageID. It shows a
            // generating message for status 0 and adds no URL list entry and no preview image.
            if (curCADGObj[loadingimageURL] != null)
            {
                Text tempRenderContent = curCADGObj[loadingimageURL];
                tempRenderContent.fontSize = 25;
                if (setData.RenderProgress >= 100) //隐藏遮罩层 设置图片
                {
                    //隐藏遮罩层
                    GameObject tempGameObject = ShareMethods.GetSubGameObjectBySubName(tempRenderContent.gameObject, "mask");
                    if (tempGameObject != null)
                        tempGameObject.SetActive(false);
                    tempRenderContent.transform.parent.gameObject.SetActive(false);

                    //更新对应的渲染状态
                    int tempType = 0;
                    string tempRecordImageGUID = "";
                    string tempRecordRoomGUID = "";
                    string tempRecordSolutionGUID = "";
                    // All CAD entries with the ID take the final URLs, and the node with that guid
                    // then loads the small image.
                    foreach (RoomImage tempRoomImages in CADImage)
                    {
                        if (tempRoomImages.imageID == loadingimageURL)
                        {
                            tempRoomImages.CloudRenderProgress = 100;
                            tempRoomImages.imagepath = setData.ImageURL;
                            tempRoomImages.SmallImageUrl = setData.SmallImageURL;
                            tempType = tempRoomImages.Type;
                            tempRecordImageGUID = tempRoomImages.imageID;
                            tempRecordRoomGUID = tempRoomImages.RoomGUID;
                            tempRecordSolutionGUID = tempRoomImages.HouseGUID;
                        }
                    }

                    //设置图片
                    foreach (PictureLibraryNode tempPictureLibraryNode in _cadNode)
                    {
                        if (tempPictureLibraryNode.guid == loadingimageURL)
                        {
                            tempPictureLibraryNode.imagePath = setData.ImageURL;
                            tempPictureLibraryNode.guid = tempRecordImageGUID;
                            tempPictureLibraryNode.roomgGUid = tempRecordRoomGUID;
                            tempPictureLibraryNode.soltionGuid = tempRecordSolutionGUID;
                            Coroutines.Add(PictureLibraryPanelLoadSprite(setData.SmallImageURL, tempPictureLibraryNode.ImageShow, tempPictureLibraryNode.LoadingImage));
                            StartCoroutine(Coroutines[Coroutines.Count - 1]);
                            break;
                        }
                    }
                }
                else
                {
                    tempRenderContent.transform.parent.gameObject.SetActive(true);

                    //如果状态进度为0，则提示排队中,请稍等
                    if (status == 0)
                    {
                        tempRenderContent.text = MultilingualController.GetLocalizationStringByKey("生成中,请稍等");
                    }
                    else
                    {
                        tempRenderContent.text = setData.RenderProgress + "%";
                    }
                }
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Returns the first render-tab entry with the given imageID, or null when none matches.
    /// </summary>
    RoomImage FindIndex(string imageID)
    {
        return renderImage.Find(n => imageID == n.imageID);
    }

    /// <summary>
    /// Rebuilds all four tabs from the lists already in memory without asking the host again. The
    /// URL lists are cleared first because Create refills them. mainImageSmallURL is kept, so
    /// SetMainImage does not scan again.
    /// </summary>
    public void Refresh()
    {
        pictureUrl.Clear();
        renderUrl.Clear();
        cadUrl.Clear();
        videoUrl.Clear();

        if (renderImageContent.childCount > 0)
        {
            for (int i = renderImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(renderImageContent.GetChild(i).gameObject);
            }
        }

        if (pictureImageContent.childCount > 0)
        {
            for (int i = pictureImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(pictureImageContent.GetChild(i).gameObject);
            }
        }

        if (cadImageContent.childCount > 0)
        {
            for (int i = cadImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(cadImageContent.GetChild(i).gameObject);
            }
        }

        if (videoImageContent.childCount > 0)
        {
            for (int i = videoImageContent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(videoImageContent.GetChild(i).gameObject);
            }
        }

        CreatePicture();
    }

    /// <summary>
    /// Removes entries whose imageID is in guid from all four lists, then rebuilds through Refresh.
    /// An empty guid list returns at once without a rebuild. Each list is walked from the end, so
    /// removing an item does not shift the items still to be checked, and the inner loop stops at
    /// the first matching ID.
    /// </summary>
    public void DeleteCallBack(List<string> guid, int type)
    {
        //处理空情况
        if (guid.Count <= 0) return;
        for (int i = renderImage.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < guid.Count; j++)
            {
                if (renderImage[i].imageID.Equals(guid[j]))
                {
                    renderImage.Remove(renderImage[i]);
                    break;
                }
            }
        }

        for (int i = pictureImage.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < guid.Count; j++)
            {
                if (pictureImage[i].imageID.Equals(guid[j]))
                {
                    pictureImage.Remove(pictureImage[i]);
                    break;
                }
            }
        }

        for (int i = CADImage.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < guid.Count; j++)
            {
                if (CADImage[i].imageID.Equals(guid[j]))
                {
                    CADImage.Remove(CADImage[i]);
                    break;
                }
            }
        }

        for (int i = VideoImage.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < guid.Count; j++)
            {
                if (VideoImage[i].imageID.Equals(guid[j]))
                {
                    VideoImage.Remove(VideoImage[i]);
                    break;
                }
            }
        }

        Refresh();
    }

    /// <summary>
    /// Handles a thumbnail click; a node whose thumbnail has not loaded (no sprite) ignores it.
    /// Panoramas (3) and tours (5) open a web page and a QR code. Screenshots, CAD and other render
    /// types open ClickPhotoPanel and then close this panel. Videos open VideoPreviewPanel and
    /// leave this panel open.
    /// </summary>
    private void ClickPictureBacak(GameObject go)
    {
        // Create names nodes with digits only, so this parse gets a number.
        int index = int.Parse(go.name);
        PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();
        if (node.ImageShow.sprite == null) return;
        if (node != null)
            if (node.type == 3) //全景图
            {
                //如果是HTML,直接生成打开链接
                if (node.imagePath.ToLower().EndsWith(".html"))
                {
                    // An .html path, matched without regard to case, is already a viewable page.
                    // The QR code is built first so it is ready if the browser cannot be opened.
                    QrCodeManger.Instance.InitializeQC(node.imagePath, "");

                    try
                    {
                        OpenWebUrl(node.imagePath);
                    }
                    catch (Exception) // 没安装浏览器或浏览器打开失败,提示扫描二维码
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请扫描二维码查看"), 1f);
                    }
                }
                else //如果是非HTML
                {
                    // Any other panorama path is sent to the server to get a viewer link. The
                    // loading panel stays up until the callback closes it.
                    RenderHousePanoramaRequestData tempRequestData = new RenderHousePanoramaRequestData() { RoomGUID = "", SolutionGUID = "", ImageGUID = node.guid, ImageURL = node.imagePath };
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成链接,请稍候..."));
                    // tempRequestData was just created, so in effect this checks that the node has
                    // an image path; without one, the loading panel is closed at once.
                    if (tempRequestData != null && !string.IsNullOrEmpty(node.imagePath))
                    {
                        PCController.pcController.personRenderHousePanorama(tempRequestData, (n, tempData) =>
                        {
                            ZFTools.CloseLoadingPanel();
                            // A link is used only when the request succeeded, the operation
                            // reports success and Result is non-empty. Otherwise the server's
                            // error message is appended to the alert.
                            if (n && tempData.IsOperationSuccess && !string.IsNullOrEmpty(tempData.Result))
                            {
                                QrCodeManger.Instance.InitializeQC(tempData.Result, "");
                                try
                                {
                                    OpenWebUrl(tempData.Result);
                                }
                                catch (Exception) // 没安装浏览器或浏览器打开失败,提示扫描二维码
                                {
                                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请扫描二维码查看"), 1f);
                                }
                            }
                            else
                            {
                                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("全景图链接生成失败") + " :" + tempData.ErrorMessage, 1f);
                            }
                        });
                    }
                    else
                    {
                        ZFTools.CloseLoadingPanel();
                    }
                }
            }
            else if (node.type == 5)
            {
                //打开全屋漫游;
                if (!string.IsNullOrEmpty(node.imagePath))
                {
                    // A tour's imagePath is its web address; an empty path makes the click do
                    // nothing.
                    QrCodeManger.Instance.InitializeQC(node.imagePath, "");
                    try
                    {
                        OpenWebUrl(node.imagePath);
                    }
                    catch (Exception) // 没安装浏览器或浏览器打开失败,提示扫描二维码
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请扫描二维码查看"), 1f);
                    }
                }
            }
            else
            {
                // ClickPhotoPanel gets the whole list of the clicked node's tab plus the clicked
                // guid, so the viewer can page through that tab. The main photo's URL is passed as
                // well.
                if (node.type == 0) //打开大图
                {
                    ClickPhotoPanel.Instance.Open(pictureImage, node.guid, ClickPhotoPanel.imageType.cutimage, mainImageSmallURL);
                }
                else if (node.type == 6)
                {
                    ClickPhotoPanel.Instance.Open(CADImage, node.guid, ClickPhotoPanel.imageType.cadimage, mainImageSmallURL);
                }
                else if (node.type == 7 || node.type == 8 || node.type == 9)
                {
                    // Videos return early, so this panel stays open under the preview.
                    VideoPreviewPanel.Instance.InitializeVideo(node.imagePath);
                    return;
                }
                else if (node.type > 0)
                {
                    ClickPhotoPanel.Instance.Open(renderImage, node.guid, ClickPhotoPanel.imageType.renderimage, mainImageSmallURL);
                }
                else
                {
                    // A type below 0 ends here without closing the panel.
                    return;
                }

                // Reached only after ClickPhotoPanel was opened.
                Close();
            }
    }

    /// <summary>
    /// Opens url through Process.Start, and only for absolute http or https addresses. Anything
    /// else, such as a relative path or a file URI, throws ArgumentException. Every caller catches
    /// that exception together with launch failures and shows the scan-the-QR-code tip.
    /// </summary>
    private static void OpenWebUrl(string url)
    {
        Uri uri;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            throw new ArgumentException("Not a web address: " + url);
        System.Diagnostics.Process.Start(uri.AbsoluteUri);
    }

    /// <summary>
    /// Replaces temp with a new list of the render-tab nodes whose type differs from type. The
    /// incoming contents of temp are not read; only _renderNode is filtered.
    /// </summary>
    void RemoveType(int type, ref List<PictureLibraryNode> temp)
    {
        var r = _renderNode.Where(m => m.type != type);
        temp = r.ToList();
    }

    /// <summary>
    /// Records ticks. A ticked node adds its guid to deleteGUID, and an unticked one removes the
    /// first matching copy. Add does not check for duplicates.
    /// </summary>
    private void ClickPictureSelectBack(GameObject go, bool state)
    {
        PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();

        if (node != null)
        {
            if (state)
                deleteGUID.Add(node.guid);
            else
            {
                deleteGUID.Remove(node.guid);
            }
        }
    }

    #region 生成全屋漫游

    //生成全屋漫游
    public void GenerateKrPano(GenerateKrPanoNavUrlRequestData data, string FrontCoverImageUrl)
    {
        // Starts whole-house tour generation. It sets the loading panel's cancelType to krPano and
        // builds a Type 5 photo-list record with the cover image, progress 0 and a new Guid. It
        // keeps that Guid in CurKrPanoGuid and sends the record as JSON with the request.
        // PersonGenerateKrPanoNavUrlCallback receives the outcome, and CancelKrPano clears the
        // Guid so that outcome is ignored.
        LoadingPanel.loadingPanel.cancelType = LoadingCancelType.krPano;
        AddScreenshotRelationship tempPhotoListGrapicData = new AddScreenshotRelationship(); //定义一个前台数据存储对象！
        tempPhotoListGrapicData.SmallImageUrl = FrontCoverImageUrl; //设置小图
        tempPhotoListGrapicData.Type = 5; //设置全屋漫游
        tempPhotoListGrapicData.CloudRenderID = 0; //初始全屋漫游的云渲染ID为零
        tempPhotoListGrapicData.CloudRenderProgress = 0; //初始进度为0
        tempPhotoListGrapicData.gUID = Guid.NewGuid().ToString(); //为了数据的匹配,全屋漫游使用一个Guid;
        CurKrPanoGuid = tempPhotoListGrapicData.gUID;
        //转序列化
        string tempJson = JsonConvert.SerializeObject(tempPhotoListGrapicData);
        //打开进度条
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成全屋漫游..."));
        PCController.pcController.PersonGenerateKrPanoNavUrl(data, tempJson, PersonGenerateKrPanoNavUrlCallback);
    }

    /// <summary>
    /// Clearing CurKrPanoGuid makes a later generation callback return before it touches the panel
    /// or the photo list; this method does not stop the request itself.
    /// </summary>
    public void CancelKrPano()
    {
        CurKrPanoGuid = null;
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("取消成功!"), 2.5f);
    }

    /// <summary>
    /// 生成全屋漫游回调
    /// </summary>
    /// <param name="IsSuccess">是否成功</param>
    private void PersonGenerateKrPanoNavUrlCallback(bool IsSuccess, GenerateKrPanoNavUrlResultData data, string json)
    {
        // A cancelled or finished job returns here, and the loading panel and cancelType are left
        // as they are.
        if (string.IsNullOrEmpty(CurKrPanoGuid)) return;

        ZFTools.CloseLoadingPanel();
        LoadingPanel.loadingPanel.cancelType = LoadingCancelType.none;
        // Success needs the flag, a non-empty Result and a Result that starts with "http" in any
        // letter case, so an https address also passes.
        if (IsSuccess && !string.IsNullOrEmpty(data.Result) && data.Result.ToLower().StartsWith("http")) //生成全屋漫游成功;
        {
            // The json string is deserialized as an AddScreenshotRelationship. It gets the tour
            // address as downLoadUrl, a null RoomGUID and progress 100, and is then added to the
            // photo list through the host.
            if (!string.IsNullOrEmpty(json))
            {
                //转换对象
                AddScreenshotRelationship tempPhotoListGrapicData = JsonConvert.DeserializeObject<AddScreenshotRelationship>(json);
                if (tempPhotoListGrapicData != null)
                {
                    tempPhotoListGrapicData.downLoadUrl = data.Result; //把data的结果 赋给它;
                    tempPhotoListGrapicData.RoomGUID = null; //全屋漫游 RoomGUID设置为空!
                    tempPhotoListGrapicData.CloudRenderProgress = 100; //设置进度为 100%
                    //转序列化
                    string tempJsonValue = JsonConvert.SerializeObject(tempPhotoListGrapicData);
                    CUserInterface.userInterface.fnAddCloudRenderToPhotoList(tempJsonValue);

                    QrCodeManger.Instance.InitializeQC(data.Result, "");
                    try
                    {
                        OpenWebUrl(data.Result);
                    }
                    catch (Exception) // 没安装浏览器或浏览器打开失败,提示扫描二维码
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请扫描二维码查看"), 1f);
                    }
                }
            }

            // The success tip is shown even when json is empty and no record was added.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("全屋漫游生成成功,请在图库中查看"), 2.5f);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("全屋漫游生成错误,请重新尝试"), 2.5f);
        }

        // The Guid is cleared after any outcome, so a second callback for the same job is ignored.
        CurKrPanoGuid = null;
    }

    #endregion

    /// <summary>
    /// Downloads an image with WWW and shows it in image, sized to fit 243 by 154 with the same
    /// rule as Create. On success the loading object is hidden. On a download error the sprite is
    /// cleared and the loading object stays, and an empty URL clears the sprite at once. With a
    /// null image, a successful download still hides the loading object.
    /// </summary>
    IEnumerator PictureLibraryPanelLoadSprite(string str, Image image, GameObject loading)
    {
        if (!string.IsNullOrEmpty(str))
        {
            WWW www = new WWW(str);
            // Waits for the download. If Close stops the coroutine here, the sprite and loading
            // object are left unchanged.
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = www.texture;
                Sprite sd = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                if (image != null)
                {
                    Vector2 targetSize = new Vector2(243, 154);
                    if (tex.width > tex.height)
                    {
                        float tempHeight = (tex.height * targetSize.x / tex.width);
                        if (tempHeight > targetSize.y)
                        {
                            if (image != null && image.GetComponent<RectTransform>() != null)
                            {
                                image.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width * targetSize.y / tex.height, targetSize.y);
                            }
                        }
                        else
                        {
                            if (image != null && image.GetComponent<RectTransform>() != null)
                            {
                                image.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSize.x, tempHeight);
                            }
                        }
                    }
                    else
                    {
                        float tempWidth = (tex.width * targetSize.y / tex.height);
                        if (tempWidth > targetSize.x)
                        {
                            if (image != null && image.GetComponent<RectTransform>() != null)
                            {
                                image.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSize.x, tex.height * targetSize.x / tex.width);
                            }
                        }
                        else
                        {
                            if (image != null && image.GetComponent<RectTransform>() != null)
                            {
                                image.GetComponent<RectTransform>().sizeDelta = new Vector2(tempWidth, targetSize.y);
                            }
                        }
                    }

                    if (image != null)
                    {
                        if (string.IsNullOrEmpty(str))
                        {
                            image.sprite = null;
                        }
                        else
                        {
                            image.sprite = sd;
                        }
                    }
                }

                if (loading != null) loading.SetActive(false);
            }
            else if (image != null)
            {
                image.sprite = null;
            }
        }
        else
        {
            if (image != null)
            {
                image.sprite = null;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Returns the panel to its default look, with the render tab shown, and plays the close
    /// animation. It drops the state tied to this opening: the main photo URL, the URL lists and
    /// every running thumbnail download. Camera orbit rotation is switched back on when the 3D
    /// camera is in use.
    /// </summary>
    public override void Close()
    {
        RenderParent.SetActive(true);
        ShotParent.SetActive(false);
        CADshotParent.SetActive(false);
        VideoParent.SetActive(false);
        RenderBtn.GetComponentInChildren<Text>().color = ZFTools.ThemBlack;
        ShotBtn.GetComponentInChildren<Text>().color = TextColor;
        CADshotBtn.GetComponentInChildren<Text>().color = TextColor;
        VideoBtn.GetComponentInChildren<Text>().color = TextColor;
        RenderBtn.GetComponentInChildren<Text>().font = SemiboldFont;
        ShotBtn.GetComponentInChildren<Text>().font = RegularFont;
        CADshotBtn.GetComponentInChildren<Text>().font = RegularFont;
        VideoBtn.GetComponentInChildren<Text>().font = RegularFont;
        GreenLine.DOLocalMoveX(-332, 0.2f);
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();

        RenderBtnBGImg.sprite = btnBGSprite;
        ShotBtnBGImg.sprite = null;
        CADshotBtnBGImg.sprite = null;
        VideoBtnBGImg.sprite = null;
        mainImageSmallURL = string.Empty;

        if (renderUrl.Count > 0) renderUrl.Clear();
        if (pictureUrl.Count > 0) pictureUrl.Clear();
        if (cadUrl.Count > 0) cadUrl.Clear();
        if (videoUrl.Count > 0) videoUrl.Clear();

        if (GlobalObject.camera3D != null && ShareMethods.is3D)
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

        // Each stored enumerator is stopped whether or not it has finished, and the list is then
        // emptied so it does not grow across openings.
        foreach (IEnumerator tempCoroutine in Coroutines)
        {
            StopCoroutine(tempCoroutine);
        }

        Coroutines.Clear();
    }

    /// <summary>
    /// Parses JsonValue into a new RoomImageLibrary on every read, so a caller that reads it
    /// repeatedly gets a separate object each time.
    /// </summary>
    public RoomImageLibrary RLibray
    {
        get
        {
            RoomImageLibrary tempRoomImageLibrary = JsonConvert.DeserializeObject<RoomImageLibrary>(JsonValue);
            return tempRoomImageLibrary;
        }
    }
}
