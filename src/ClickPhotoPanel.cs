/*
 * Shows a set of room images as a strip of thumbnail toggles beside one large preview, with
 * buttons to enlarge, share, download, delete, beautify and upgrade the selected image's
 * resolution. Open builds one toggle node per eligible RoomImage. Selecting a node copies that
 * image's ids and path into panel fields and starts a coroutine that loads the full image; only
 * when that load finishes are PhotoTexture and ImageScale set and the action buttons re-enabled.
 * The upgrade flow runs in order: OpenUpGrap uses the resolution list fetched during Open,
 * CreateUpGrapPrefabs offers options matching the image's aspect ratio, and ConfirmUpGrap submits
 * a task. A callback registered with RoomStyleAndType then polls every tracked task until none
 * remain. Close reports the GUIDs deleted during the session through DeleteCallBack and then
 * resets all per-session state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ClickPhotoPanel : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; it stays null until first access succeeds.
    /// </summary>
    private static ClickPhotoPanel instance;

    /// <summary>
    /// Lazily instantiates the panel prefab from Resources under the object named PCCanvas on first
    /// access. If no instance exists and no PCCanvas is found, the getter returns null.
    /// </summary>
    public static ClickPhotoPanel Instance
    {
        get
        {
            if (instance == null)
            {
                if (GameObject.Find("PCCanvas") != null)
                {
                    GameObject obj = Instantiate(Resources.Load<GameObject>("PC/3D/ClickPhotoPanel"), GameObject.Find("PCCanvas").transform);
                    instance = obj.GetComponent<ClickPhotoPanel>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Invoked by Close with the list of deleted image GUIDs and the value 1. It is also handed to
    /// ChangePhotoPanel.SetTexture when the beautify button is pressed.
    /// </summary>
    public Action<List<string>, int> DeleteCallBack;

    public Button CloseBtn;
    public Button BiggerBtn;
    public Button ShareBtn;
    public Button DownloadBtn;
    public Button DeleteBtn;
    public Button ChangePhotoBtn;
    public GameObject BtnParent;
    public Button UpgraBtn;
    public Text CurPropText;
    public GameObject UpGraphPanel;
    public Transform UpGrapContent;
    public GameObject UpGraphPrefab;
    public Button UpCancelBtn;
    public Button UpConfirmBtn;
    public Button LeftBtn;
    public Button RightBtn;
    public Sprite DefaultImage;
    public Sprite RenderHDImage;
    public Sprite Render4KImage;
    /// <summary>
    /// Index into _renderImage, which counts the skipped entries too. PageIndex, by contrast,
    /// indexes only the visible thumbnail nodes, so the two differ whenever Open skipped an entry.
    /// </summary>
    private int Renderindex; // 渲染页面点击哪一个渲染图
    /// <summary>
    /// Small-image URL of the main image as passed to Open; the delete button refuses to remove the
    /// entry whose SmallImageUrl equals it.
    /// </summary>
    private string mainImageSmallURL;
    public GameObject infoGObj;
    public Text infoText;

    /// <summary>
    /// Image IDs deleted while the panel is open, either by the user or when an upgraded render
    /// replaces its source. They are reported through DeleteCallBack on Close and then cleared.
    /// </summary>
    private List<string> deleGUID = new List<string>();
    /// <summary>
    /// The list given to Open, held by reference. Deleting a node never removes its entry here, so
    /// the Renderindex values of the remaining nodes stay valid.
    /// </summary>
    private List<RoomImage> _renderImage = new List<RoomImage>();
    /// <summary>
    /// Thumbnail nodes in creation order; a node's position in this list is its PageIndex.
    /// </summary>
    private List<ClickPhotoRightNode> clickPhotoRightNodes = new List<ClickPhotoRightNode>();

    private int pageIndex;

    /// <summary>
    /// The setter keeps the arrow buttons in step with the selection. With 3 nodes, setting 1
    /// enables both arrows, while setting 2 or 5 clamps to 2, disables Right and enables Left.
    /// Setting 0 disables Left and enables Right only when more than one node exists, so with no
    /// nodes both arrows end up disabled.
    /// </summary>
    public int PageIndex
    {
        get { return pageIndex; }
        set
        {
            pageIndex = value;
            if (PageIndex == 0)
            {
                LeftBtn.interactable = false;
                if (clickPhotoRightNodes.Count <= 1)
                {
                    RightBtn.interactable = false;
                }
                else
                {
                    RightBtn.interactable = true;
                }
            }
            else if (PageIndex >= clickPhotoRightNodes.Count - 1)
            {
                pageIndex = clickPhotoRightNodes.Count - 1;
                RightBtn.interactable = false;
                LeftBtn.interactable = true;
            }
            else
            {
                LeftBtn.interactable = true;
                RightBtn.interactable = true;
            }
        }
    }

    /// <summary>
    /// Render coin balance from RenderCountCallBack; it stays 0 until that callback succeeds and is
    /// compared against NowCoin in ConfirmUpGrap.
    /// </summary>
    private double Coincount;
    /// <summary>
    /// Full image path of the selected node, used by share and download. It is replaced by
    /// updateMyURL and cleared on Close.
    /// </summary>
    private string url;

    /// <summary>
    /// 图片类型
    /// </summary>
    [HideInInspector]
    public int type;

    /// <summary>
    /// NowCloudRenderId and NowRoomGuid are filled by the thumbnail selection handler.
    /// NowResolutionId, NowImageType and NowCoin come from the selected upgrade option, and all
    /// five are reset in Close.
    /// </summary>
    [HideInInspector]
    //选中渲染图的云渲染ID
    public int NowCloudRenderId;

    [HideInInspector]
    //升级分辨率ID
    public int NowResolutionId;

    [HideInInspector]
    //选择的渲染图ID
    public string NowRoomGuid = "";

    [HideInInspector]
    //类型
    public int NowImageType;

    [HideInInspector]
    //升级价格
    public int NowCoin;

    /// <summary>
    /// Set only when a main-image load completes. Until then it stays null, which the enlarge and
    /// download buttons treat as "not ready yet".
    /// </summary>
    [HideInInspector]
    public Texture2D PhotoTexture;


    //右侧窗口容器
    public Transform ContTrans;

    //右侧渲染图预制体.
    public GameObject RightImagePrefab;
    /// <summary>
    /// The node selected most recently; the delete flow destroys this object.
    /// </summary>
    private ClickPhotoRightNode curClickPhoto;

    //渲染图窗口
    public Image Image;

    /// <summary>
    /// 渲染图原始大小
    /// </summary>
    [HideInInspector]
    public Vector2 ImageScale;

    /// <summary>
    /// The main-image load currently running, which is stopped when another thumbnail gets
    /// selected.
    /// </summary>
    public IEnumerator Coroutine;
    /// <summary>
    /// Decides whether download goes to the CAD panel or to the plain file download.
    /// </summary>
    private imageType curImageType;

    /// <summary>
    /// Only renderimage shows the beautify and upgrade buttons and triggers the resolution and coin
    /// queries in Open; cadimage changes the download path.
    /// </summary>
    public enum imageType
    {
        renderimage,
        cadimage,
        cutimage
    }

    /// <summary>
    /// Wires every button listener once when the component wakes; none of the handlers are removed
    /// later.
    /// </summary>
    public void Awake()
    {
        // Reopens the picture library window before closing this panel.
        CloseBtn.onClick.AddListener(() =>
        {
            PictureLibraryPanel panel = UIBaseManger.GetWindow<PictureLibraryPanel>();
            panel.Open("");
            Close();
        });

        BiggerBtn.onClick.AddListener(() =>
        {
            // Enlarging needs the downloaded full texture. PhotoTexture is set only by the loader
            // for the main image.
            if (PhotoTexture != null && clickPhotoRightNodes[pageIndex] != null)
            {
                ChangePhotoBigShowPanel.Instance.ShowImage(PhotoTexture, clickPhotoRightNodes[pageIndex].roomImage.Type, clickPhotoRightNodes[pageIndex].roomImage.imagepath);
                ChangePhotoBigShowPanel.Instance.CadGUID = clickPhotoRightNodes[pageIndex].roomImage.imageID;
            }
            else
            {
                // The tip appears only when there are no thumbnails. While the main image is still
                // loading, PhotoTexture is null and the click does nothing.
                if (clickPhotoRightNodes.Count == 0)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("无可放大图片"), 2.5f);
                }
            }
        });

        ShareBtn.onClick.AddListener(() =>
        {
            // The QR code is built from url, the selected node's full image path.
            if (!string.IsNullOrEmpty(url))
            {
                QrCodeManger.Instance.InitializeQC(url, "");
            }
            else
            {
                if (clickPhotoRightNodes.Count == 0)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("无可分享图片"), 2.5f);
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("地址有误,请重试"), 2.5f);
                }
            }
        });

        DownloadBtn.onClick.AddListener(() =>
        {
            // Download works only in the Windows editor, the Windows player and WebGL; every other
            // platform gets an alert instead.
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor ||
                UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer ||
                UnityEngine.Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // CAD images are passed to CADCommitAndDownloadPanel as the RoomImage at
                // Renderindex, which is the position in the full list rather than in the thumbnail
                // strip.
                if (this.curImageType == imageType.cadimage)
                {
                    CADCommitAndDownloadPanel panel = UIBaseManger.GetWindow<CADCommitAndDownloadPanel>();
                    panel.OpenWithType(_renderImage[Renderindex]);
                }
                else
                {
                    if (PhotoTexture != null && !string.IsNullOrEmpty(url))
                    {
                        // SaveProjectCallback is handed to SelectPicturePanel.SaveProject; when
                        // called with a URL and a path, it downloads the URL to that path through
                        // saveFile.
                        SelectPicturePanel.Instance.SaveProject(url, SaveProjectCallback);
                    }
                    else
                    {
                        if (clickPhotoRightNodes.Count == 0)
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("无可下载图片"), 2.5f);
                        }
                    }
                }
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("该功能暂时不能使用"), 3);
            }
        });

        DeleteBtn.onClick.AddListener(() =>
        {
            if (clickPhotoRightNodes.Count == 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("无可删除图片"), 2.5f);
                return;
            }
            // Main-image guard: compares the selected entry's small URL with the one given to
            // Open. The check is skipped when Open received an empty main image or Renderindex is
            // out of range.
            if (_renderImage.Count > Renderindex && !string.IsNullOrEmpty(mainImageSmallURL))
            {
                if (_renderImage[Renderindex].SmallImageUrl == mainImageSmallURL)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("不能删除主图"), 2.5f);
                    return;
                }
            }
            // The deletion itself runs only inside the confirmation callback, and only when its
            // flag is true.
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确认删除渲染图？"),
                 MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "",
                  (n) =>
                  {
                      if (n)
                      {
                          if (_renderImage.Count > Renderindex)
                          {
                              // Passes the imageID to fnDeleteSolutionTexture and remembers it so
                              // Close can report it through DeleteCallBack.
                              CUserInterface.userInterface.fnDeleteSolutionTexture(_renderImage[Renderindex].imageID);
                              deleGUID.Add(_renderImage[Renderindex].imageID);

                              // PageIndex and curClickPhoto both point at the selected node,
                              // because the selection handler sets them together; this is why the
                              // list removal and the destroyed object match.
                              clickPhotoRightNodes.RemoveAt(PageIndex);
                              Destroy(curClickPhoto.gameObject);
                              if (clickPhotoRightNodes.Count > 0)
                              {
                                  // Clamps the selection after a removal; for example, deleting
                                  // index 2 of 3 leaves 2 nodes and selects index 1. Turning that
                                  // toggle on re-runs its handler, which loads the image and sets
                                  // PageIndex through the setter.
                                  if (pageIndex >= clickPhotoRightNodes.Count)
                                  {
                                      pageIndex = clickPhotoRightNodes.Count - 1;
                                  }
                                  clickPhotoRightNodes[PageIndex].SelectToggle.isOn = true;
                              }
                              else
                              {
                                  AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("渲染图已清空"), 2.5f);
                                  // When the last node is deleted, a tip is shown and the panel
                                  // closes, which also reports the deleted IDs.
                                  Close();
                              }
                          }
                          else
                          {
                              AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("渲染图已被删除,请刷新后重试"), 2.5f);
                              return;
                          }
                      }

                  }, false);
        });

        // Hands the selected RoomImage and DeleteCallBack to ChangePhotoPanel.
        ChangePhotoBtn.onClick.AddListener(() =>
        {
            if (clickPhotoRightNodes.Count == 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("无可美化图片"), 2.5f);
                return;
            }
            if (PageIndex >= clickPhotoRightNodes.Count)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("找不到美化图片,请重试"), 2.5f);
                return;
            }

            ChangePhotoPanel.Instance.SetTexture(clickPhotoRightNodes[PageIndex].roomImage, DeleteCallBack);
        });

        UpgraBtn.onClick.AddListener(() =>
        {
            // The upgrade dialog opens only while fewer than two render tasks are being tracked in
            // renderTaskIDs.
            if (renderTaskIDs.Count < 2)
            {
                OpenUpGrap();
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("尚有图片正在渲染中，请完成后再操作..."), 3);
            }
        });
        UpCancelBtn.onClick.AddListener(() => { CloseUpGrap(); });
        UpConfirmBtn.onClick.AddListener(() => { ConfirmUpGrap(); });
        // Setting isOn fires the neighbour toggle's handler at once, which updates PageIndex. The
        // container offset is therefore computed from the new index at 218 units per step; for
        // example, moving from page 2 to page 3 sets y to 654.
        LeftBtn.onClick.AddListener(() =>
        {
            clickPhotoRightNodes[PageIndex - 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0, 218 * PageIndex, 0);
        });
        RightBtn.onClick.AddListener(() =>
        {
            clickPhotoRightNodes[PageIndex + 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0, 218 * PageIndex, 0);
        });
    }

    /// <summary>
    /// Receives the source URL and destination path and starts the download coroutine.
    /// </summary>
    private void SaveProjectCallback(string url, string savePath)
    {
        StartCoroutine(saveFile(url, savePath));
    }

    /// <summary>
    /// Downloads the bytes with WWW and writes them through ShareMethods.CreateAssetsFile; either
    /// way, a tip reporting success or failure is shown for one second.
    /// </summary>
    private IEnumerator saveFile(string url, string savePath)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            byte[] InforBytes = www.bytes;
            ShareMethods.CreateAssetsFile(savePath, InforBytes, InforBytes.Length);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("图片下载完成"), 1f);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("图片下载失败"), 1f);
        }
    }

    /// <summary>
    /// GUID of the screenshot record tied to a render task. It is set when a task is submitted and
    /// restored from renderIDAndGUIDDic when that task finishes or fails, so renderAlert acts on
    /// the right record.
    /// </summary>
    public string tempGUID { get; set; }

    /// <summary>
    ///<param name="renderImage">渲染图List</param>
    ///<param name="guid">渲染图GUID</param>
    /// </summary>
    public void Open(List<RoomImage> renderImage, string guid, imageType ImageType, string mainImage)
    {
        if (renderImage.Count == 0 || string.IsNullOrEmpty(guid))
        {
            return;
        }
        curImageType = ImageType;
        gameObject.SetActive(true);
        // Disabled until the main image has been sized; the load coroutine sets enabled back to
        // true once it stores ImageScale.
        UpgraBtn.enabled = false;
        if (ImageType == imageType.renderimage)
        {
            ChangePhotoBtn.gameObject.SetActive(true);
            UpgraBtn.gameObject.SetActive(true);
        }
        else
        {
            ChangePhotoBtn.gameObject.SetActive(false);
            UpgraBtn.gameObject.SetActive(false);
        }

        mainImageSmallURL = mainImage;
        _renderImage = renderImage;
        int index = 0;
        // CloudRenderIDs of the shown nodes, sent with the valid-resolution query.
        List<int> cloudtask = new List<int>();

        foreach (var roomimage in _renderImage)
        {
            // Skipped entries still advance index, so each node's Renderindex matches its position
            // in _renderImage.
            if (string.IsNullOrEmpty(roomimage.SmallImageUrl))
            {
                index += 1;
                continue;
            }
            else
            {
                if (roomimage.Type == 3 || roomimage.Type == 5) //过滤掉导出图与模型图
                {
                    index++;
                    continue;
                }
                else
                {
                    cloudtask.Add(roomimage.CloudRenderID);
                    GameObject obj = Instantiate(RightImagePrefab, ContTrans);
                    ClickPhotoRightNode RenderTogNode = obj.GetComponent<ClickPhotoRightNode>();
                    RenderTogNode.roomImage = roomimage;
                    RenderTogNode.Renderindex = index;
                    RenderTogNode.imageID = roomimage.imageID;
                    RenderTogNode.RoomGuid = roomimage.RoomGUID;
                    infoGObj.SetActive(false);
                    RenderTogNode.TypeText.text = ZFTools.ReturnImageType(roomimage.Type);
                    RenderTogNode.SelectToggle.group = ContTrans.GetComponent<ToggleGroup>();
                    // The handler receives both on and off changes but acts only on the toggle
                    // being turned on. Each node's closure captures its own roomimage and node.
                    RenderTogNode.SelectToggle.onValueChanged.AddListener((a) =>
                    {
                        if (RenderTogNode.SelectToggle.isOn)
                        {
                            infoGObj.SetActive(false);

                            // The light-package info line appears only when the dictionary holds a
                            // positive value for this CloudRenderID.
                            if (ShareMethods.shareMethods.renderedImageLightPackageDic.ContainsKey(roomimage.CloudRenderID))
                            {
                                int type = ShareMethods.shareMethods.renderedImageLightPackageDic[roomimage.CloudRenderID];
                                if (type > 0)
                                {
                                    infoGObj.SetActive(true);
                                    infoText.text = ShareMethods.returnLightPackageStringByID(type);
                                }
                            }

                            // For the YeZhu identity, the upgrade button is hidden when the node
                            // has a non-null RoomGuid and shown otherwise.
                            if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                            {
                                if (RenderTogNode.RoomGuid != null)
                                {
                                    UpgraBtn.gameObject.SetActive(false);
                                }
                                else
                                {
                                    UpgraBtn.gameObject.SetActive(true);
                                }
                            }
                            UpgraBtn.enabled = false;

                            Renderindex = RenderTogNode.Renderindex;

                            // Derived from the node's position in the list, so it stays correct
                            // after earlier nodes have been deleted.
                            PageIndex = clickPhotoRightNodes.IndexOf(RenderTogNode);

                            url = roomimage.imagepath;
                            type = roomimage.Type;
                            NowCloudRenderId = roomimage.CloudRenderID;
                            NowRoomGuid = roomimage.RoomGUID;
                            curClickPhoto = RenderTogNode;
                            // Shows the placeholder sprite at a fixed 1100 by 825 until the real
                            // image arrives.
                            Image.sprite = DefaultImage;
                            Image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1100f, 825);
                            // Stops the previous main-image load so it cannot assign its texture
                            // after the selection has changed.
                            if (Coroutine != null)
                            {
                                StopCoroutine(Coroutine);
                            }

                            // Hides the action buttons and disables upgrade and beautify; the
                            // main-image branch of the load coroutine turns them back on.
                            BtnParent.SetActive(false);
                            if (UpgraBtn.gameObject.activeSelf)
                            {
                                UpgraBtn.interactable = false;
                            }
                            if (ChangePhotoBtn.gameObject.activeSelf)
                            {
                                ChangePhotoBtn.interactable = false;
                            }

                            // Stored in Coroutines so Close can stop it, and kept in Coroutine so
                            // the next selection can stop it.
                            Coroutines.Add(ClickPhotoPanelLoadSprite(roomimage.imagepath, Image, new Vector2(1200f, 794), true));
                            StartCoroutine(Coroutines[Coroutines.Count - 1]);
                            Coroutine = Coroutines[Coroutines.Count - 1];
                        }
                    });
                    clickPhotoRightNodes.Add(RenderTogNode);
                    index += 1;

                    // Thumbnail load into the node's own image, fitted within 283 by 196, which
                    // does not touch PhotoTexture.
                    Coroutines.Add(ClickPhotoPanelLoadSprite(roomimage.SmallImageUrl, RenderTogNode.image, new Vector2(283, 196), false));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                }
            }
        }

        // Only render images query the valid resolutions and the coin balance; the results arrive
        // later in CanUpGrapCallBack and RenderCountCallBack.
        if (ImageType == imageType.renderimage)
        {
            PCController.pcController.personGetValidResolutionForRenderID(ZFTools.GetCustomerID(), cloudtask, CanUpGrapCallBack);
            PCController.pcController.personGetRenderCoin(ZFTools.GetCustomerID(), RenderCountCallBack);
        }

        // Turning on the node whose imageID equals guid runs its handler, so PageIndex is already
        // updated when the offset is computed. If no node matches, nothing is selected and the
        // preview keeps its current content.
        foreach (var item in clickPhotoRightNodes)
        {
            if (guid == item.imageID)
            {
                item.SelectToggle.isOn = true;
                ContTrans.localPosition = new Vector3(0, 218 * PageIndex, 0);
                break;
            }
        }
        // Rebuilds the layout at once so the new children are positioned in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContTrans.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Only reactivates the panel and keeps all existing nodes and selection.
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Changes only the URL that share and download use, without reloading any image.
    /// </summary>
    public void updateMyURL(string _newURL)
    {
        url = _newURL;
    }

    /// <summary>
    /// Replaces both paths on the selected node's RoomImage and reloads its thumbnail and the main
    /// view. It returns if either argument is null, while empty strings still pass through.
    /// </summary>
    public void RefreshImage(string smallimageurl, string imageurl)
    {
        if(smallimageurl is null )
        {
            return ;
        }
        if(imageurl is null )
        {
            return ;
        }
        clickPhotoRightNodes[PageIndex].roomImage.imagepath = imageurl;
        clickPhotoRightNodes[PageIndex].roomImage.SmallImageUrl = smallimageurl;

        Coroutines.Add(ClickPhotoPanelLoadSprite(smallimageurl, clickPhotoRightNodes[PageIndex].image, new Vector2(280, 211), false));
        StartCoroutine(Coroutines[Coroutines.Count - 1]);
        Coroutines.Add(ClickPhotoPanelLoadSprite(imageurl, Image, new Vector2(1100, 825), true));
        StartCoroutine(Coroutines[Coroutines.Count - 1]);
    }

    /// <summary>
    /// Every load coroutine started by the panel, kept so Close can stop all of them.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// Loads str into image and fits the image inside maxSize while keeping the aspect ratio. The
    /// source is a copy from pcPictureLibaryCutImageDic when the file name is cached there, and a
    /// WWW download otherwise. Main-image loads also set PhotoTexture and re-enable the buttons.
    /// </summary>
    private IEnumerator ClickPhotoPanelLoadSprite(string str, Image image, Vector2 maxSize, bool IsMainImage)
    {


        if (!string.IsNullOrEmpty(str))
        {


            // The cache key is only the file name part of the URL, so two URLs ending in the same
            // file name share one entry.
            string filename = System.IO.Path.GetFileName(str);

            if (PCController.pcController.pcPictureLibaryCutImageDic.ContainsKey(filename))
            {

                // Yields one frame before copying, so this branch also completes asynchronously,
                // like the download branch.
                yield return 0;
                // Copies the cached pixels into a new texture, so the sprite built here uses its
                // own texture object.
                Texture2D texture = new Texture2D(PCController.pcController.pcPictureLibaryCutImageDic[filename].width, PCController.pcController.pcPictureLibaryCutImageDic[filename].height);
                texture.SetPixels(PCController.pcController.pcPictureLibaryCutImageDic[filename].GetPixels());
                texture.Apply();
                Sprite tempsprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));

                if (image != null)
                {
                    // Example for landscape: 1600 by 900 within 1200 by 794 gives t =
                    // 900*1200/1600 = 675, which is at most 794, so the result is 1200 by 675.
                    if (texture.width > texture.height)
                    {
                        float t = texture.height * maxSize.x / texture.width;
                        if (t > maxSize.y)
                        {
                            // Example where t is too tall: 1000 by 950 within 1200 by 794 gives t
                            // = 1140, so the height is capped at 794 and the width becomes
                            // 1000*794/950 ≈ 835.8.
                            image.GetComponent<RectTransform>().sizeDelta = new Vector2(texture.width * maxSize.y / texture.height, maxSize.y);
                        }
                        else
                        {
                            image.GetComponent<RectTransform>().sizeDelta = new Vector2(maxSize.x, t);
                        }
                    }
                    else
                    {
                        // Square or portrait images fit by height first; for example, 1000 by 1000
                        // within 1200 by 794 gives v = 794, so the result is 794 by 794.
                        float v = texture.width * maxSize.y / texture.height;
                        if (v > maxSize.x)
                        {
                            image.GetComponent<RectTransform>().sizeDelta = new Vector2(maxSize.x, texture.height * maxSize.x / texture.width);
                        }
                        else
                        {
                            image.GetComponent<RectTransform>().sizeDelta = new Vector2(v, maxSize.y);
                        }
                    }
                    image.sprite = tempsprite;

                    // Only main-image loads store the texture and turn the hidden action buttons
                    // back on, and only buttons that are currently active become interactable.
                    if (IsMainImage)
                    {
                        PhotoTexture = texture;
                        BtnParent.SetActive(true);
                        if (UpgraBtn.gameObject.activeSelf)
                        {
                            UpgraBtn.interactable = true;
                        }

                        if (ChangePhotoBtn.gameObject.activeSelf)
                        {
                            ChangePhotoBtn.interactable = true;
                        }
                    }

                    // Only the main view records the source size that the upgrade dialog uses.
                    if (image == Image)
                    {
                        // Stores the raw pixel size; CreateUpGrapPrefabs classifies the aspect
                        // ratio from it and the upgrade label prints it.
                        ImageScale = new Vector2(texture.width, texture.height);
                        UpgraBtn.enabled = true;
                    }

                }

            }
            else
            {
                // Download branch for paths that are not cached.
                WWW www = new WWW(str);
                yield return www;
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    // LoadImage resizes the 1 by 1 texture to the decoded image's dimensions.
                    Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                    texture.LoadImage(www.bytes);
                    texture.Apply();

                    // Here the main-image side effects run before the sizing step, and they also
                    // run when image is null.
                    if (IsMainImage)
                    {
                        PhotoTexture = texture;
                        BtnParent.SetActive(true);
                        if (UpgraBtn.gameObject.activeSelf)
                        {
                            UpgraBtn.interactable = true;
                        }

                        if (ChangePhotoBtn.gameObject.activeSelf)
                        {
                            ChangePhotoBtn.interactable = true;
                        }
                    }

                    Sprite tempsprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));

                    if (image != null)
                    {
                        // Fits the width first, then shrinks if the result is too tall, which
                        // gives the same result as the cache branch. For example, 900 by 1600
                        // within 283 by 196 goes to the else branch and becomes 110.25 by 196.
                        RectTransform rectTransform = (RectTransform)image.transform;
                        if (texture.width > texture.height)
                        {
                            rectTransform.sizeDelta = new Vector2(maxSize.x, texture.height * maxSize.x / texture.width);
                            if (rectTransform.sizeDelta.y > maxSize.y)
                            {
                                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x * maxSize.y / rectTransform.sizeDelta.y, maxSize.y);
                            }
                        }
                        else
                        {
                            rectTransform.sizeDelta = new Vector2(texture.width * maxSize.y / texture.height, maxSize.y);
                            if (rectTransform.sizeDelta.x > maxSize.x)
                            {
                                rectTransform.sizeDelta = new Vector2(maxSize.x, rectTransform.sizeDelta.y * maxSize.x / rectTransform.sizeDelta.x);
                            }
                        }

                        if (string.IsNullOrEmpty(str))
                        {
                            image.sprite = null;
                        }
                        else
                        {
                            image.sprite = tempsprite;
                        }

                        if (image == Image)
                        {
                            ImageScale = new Vector2(texture.width, texture.height);
                            UpgraBtn.enabled = true;
                        }
                    }
                }
                else
                {
                    // A failed download clears the sprite; PhotoTexture and the buttons stay as
                    // the selection handler left them.
                    image.sprite = null;
                }
            }
        }
        else
        {

            // An empty path clears the target sprite.
            image.sprite = null;

            yield return 0;
        }
    }

    /// <summary>
    /// Stores the valid resolutions per CloudRenderID for OpenUpGrap. On failure it shows an alert
    /// and uploads a diagnosis message, and UpGrapList keeps its previous content.
    /// </summary>
    public void CanUpGrapCallBack(bool isSuceess, GetValidResolutionForRenderIDReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            UpGrapList = data.Result;
        }
        else
        {
            string message = "获取升级分辨率信息失败,请重试";
            PCController.pcController.showAlertMessage(message, 3);

            PCExampleClass upLoadHelper = new PCExampleClass();
            message += "ClickPhotoPanel CanUpGrapCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
                message = message + " data.ErrorMessage: " + data.ErrorMessage;
            upLoadHelper.UploadAppDiagnosisForError(message);
        }
    }

    /// <summary>
    /// Updates the balance only on success; otherwise the last known value, initially 0, remains.
    /// </summary>
    private void RenderCountCallBack(bool state, GetRenderCoinReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            Coincount = data.Result;
        }
    }

    /// <summary>
    /// Searches UpGrapList for the selected render's entry with a non-empty ResolutionValid; a -1
    /// in that list ends the search without opening. The options are built right away if
    /// RenderImagePanel already holds renderImageScale; otherwise they are built after the config
    /// request returns.
    /// </summary>
    public void OpenUpGrap()
    {
        foreach (var item in UpGrapList)
        {
            if (item.ID == NowCloudRenderId)
            {
                if (item.ResolutionValid.Count > 0)
                {
                    if (item.ResolutionValid.Contains(-1))
                    {
                        break;
                    }
                    CanUpTypeList = item.ResolutionValid;
                    if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
                    {
                        if (UIBaseManger.GetWindow<RenderImagePanel>().renderImageScale == null)
                        {
                            // Shows the loading state; RenderConfigCallBack hides it on both
                            // success and failure.
                            CUserInterface.fnSetLoading("1");
                            PCController.pcController.personGetRenderConfig(ZFTools.GetCustomerID(), RenderConfigCallBack);
                        }
                        else
                        {
                            CreateUpGrapPrefabs();
                        }
                    }
                    // The label shows the current type name and the loaded ImageScale.
                    string CurrentString = null;
                    CurrentString = ZFTools.ReturnImageType(type);
                    CurPropText.text = string.Format(" {0} {1} ({2}*{3})", MultilingualController.GetLocalizationStringByKey("当前分辨率"), CurrentString, ImageScale.x, ImageScale.y);
                    UpGraphPanel.SetActive(true);
                    break;
                }
            }
        }

        // A panel that is still inactive means no usable entry was found. Type 4 or higher gets
        // the highest-resolution message, and lower types get the waiting message.
        if (!UpGraphPanel.activeSelf)
        {
            if (type >= 4)
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("当前渲染图已为最高分辨率"), 3);
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("正在升级分辨率，请耐心等待"), 3);
            }
        }
    }

    /// <summary>
    /// Caches the scales and OutsideImage on RenderImagePanel, so later opens skip the request; on
    /// failure it closes the dialog.
    /// </summary>
    private void RenderConfigCallBack(bool state, GetRenderConfigReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            UIBaseManger.GetWindow<RenderImagePanel>().renderImageScale = data.Result.ImageScale;
            UIBaseManger.GetWindow<RenderImagePanel>().renderOutsideImage = data.Result.OutsideImage;
            CreateUpGrapPrefabs();
            CUserInterface.fnSetLoading("0");
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            string message = "获取渲染配置信息失败,请重试";
            PCController.pcController.showAlertMessage(message, 3);

            PCExampleClass upLoadHelper = new PCExampleClass();
            message += "ClickPhotoPanel RenderConfigCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
                message = message + string.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            upLoadHelper.UploadAppDiagnosisForError(message);

            CloseUpGrap();
        }
    }

    /// <summary>
    /// Builds one toggle per allowed resolution for the image's aspect ratio and selects the first
    /// one. It refuses to run while ImageScale is zero, which means no main image has been loaded.
    /// </summary>
    public void CreateUpGrapPrefabs()
    {
        if (ImageScale == Vector2.zero)
        {
            string message = string.Format("图片未正常加载,请重试");
            PCController.pcController.showAlertMessage(message, 3);

            PCExampleClass upLoadHelper = new PCExampleClass();
            message += "ClickPhotoPanel CreateUpGrapPrefabs: ";
            upLoadHelper.UploadAppDiagnosisForError(message);

            CUserInterface.fnSetLoading("0");
            CloseUpGrap();
            return;
        }

        // Uses exact float ratio checks in order: 1920 by 1080 gives 120 == 120 and type 1, and
        // 1024 by 768 gives 256 == 256 and type 3. Any other ratio, such as 1000 by 700, stays 0
        // and matches only a config entry of type 0.
        int curType = 0;
        // 判断当前照片的比例类型
        if (ImageScale.x / 16 == ImageScale.y / 9)
        {
            curType = 1;
        }
        else if (ImageScale.x / 9 == ImageScale.y / 16)
        {
            curType = 2;
        }
        else if (ImageScale.x / 4 == ImageScale.y / 3)
        {
            curType = 3;
        }
        else if (ImageScale.x / 3 == ImageScale.y / 4)
        {
            curType = 4;
        }
        else if (ImageScale.x == ImageScale.y)
        {
            curType = 5;
        }

        // 比例类型判断相应的分辨率选项
        foreach (var item in UIBaseManger.GetWindow<RenderImagePanel>().renderImageScale)
        {
            if (item.Type == curType)
            {
                foreach (var resolution in item.Resolution)
                {
                    //根据api条件判断可以升级的操作
                    if (CanUpTypeList.Contains(resolution.ID))
                    {

                        // The YeZhu identity is offered only image types up to 2.
                        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                        {
                            if (resolution.ImageType > 2)
                            {
                                continue;
                            }
                        }

                        GameObject obj = GameObject.Instantiate(UpGraphPrefab, UpGrapContent);

                        UpGrapPrefabNode UpGrapNode = obj.GetComponent<UpGrapPrefabNode>();
                        string str = ZFTools.ReturnImageType(resolution.ImageType);
                        // Types 2 and 4 get their own badge sprite, and every other type keeps the
                        // prefab's sprite.
                        switch (resolution.ImageType)
                        {
                            case 2:
                                UpGrapNode.image.sprite = RenderHDImage;
                                break;
                            case 4:
                                UpGrapNode.image.sprite = Render4KImage;
                                break;
                        }
                        UpGrapNode.PropText.text = string.Format("{0} ({1}*{2})", str, resolution.Width, resolution.Height);
                        UpGrapNode.CoinText.text = resolution.Coin.ToString() + " " + MultilingualController.GetLocalizationStringByKey("渲染币");

                        UpGrapNode.toggle.group = UpGrapContent.GetComponent<ToggleGroup>();
                        // Copies the chosen option's ID, type and coin price into the Now* fields
                        // that ConfirmUpGrap reads.
                        UpGrapNode.toggle.onValueChanged.AddListener((a) =>
                        {
                            if (UpGrapNode.toggle.isOn)
                            {
                                NowResolutionId = resolution.ID;
                                NowImageType = resolution.ImageType;
                                NowCoin = (int)resolution.Coin;
                            }
                        });
                    }
                }
                // Selecting the first option fills the Now* fields at once; if no option was
                // created, they are not touched here.
                if (UpGrapContent.childCount > 0)
                {
                    UpGrapContent.GetChild(0).GetComponent<Toggle>().isOn = true;
                }
                break;
            }
        }
    }


    /// <summary>
    /// Disables confirm first so a second click cannot submit again while the request is pending.
    /// For example, a price of 30 against a balance of 25 shows the recharge alert, re-enables the
    /// button and closes the dialog.
    /// </summary>
    public void ConfirmUpGrap()
    {
        UpConfirmBtn.interactable = false;
        if (NowCoin <= Coincount)
        {
            PCController.pcController.IsRenderSave = true;

            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在提交渲染任务,请稍候!"));
            PCController.pcController.personRenderWithNewResolution(ZFTools.GetCustomerID(), NowCloudRenderId, NowResolutionId, RenderWithNewResolutionCallBack);
        }
        else
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("您的渲染币不足，请充值后重试"), 3);
            UpConfirmBtn.interactable = true;
            CloseUpGrap();
        }
    }

    /// <summary>
    /// On success, closes the dialog, starts tracking the new task and registers its screenshot
    /// record; on failure, reports the error and re-enables confirm.
    /// </summary>
    private void RenderWithNewResolutionCallBack(bool isState, RenderWithNewResolutionReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            CloseUpGrap();

            // Removing the entry makes a later OpenUpGrap for the same render find nothing and
            // show an alert instead; the break right after Remove ends the loop over the changed
            // list.
            foreach (var upItem in UpGrapList)
            {
                if (upItem.ID == NowCloudRenderId)
                {
                    UpGrapList.Remove(upItem);
                    break;
                }
            }

            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("开始渲染，请在图片库查看渲染进度"), 3);
            // The task ID goes into this panel's list and, if the controller exists, into
            // RenderImageAndVideoController's list as well.
            int renderId = data.Result.RenderTaskID;
            renderTaskIDs.Add(renderId);

            if (RenderImageAndVideoController.renderImageAndVideoController != null)
            {
                RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Add(renderId);
                RenderImageAndVideoController.renderImageAndVideoController.openRenderRedShow();
            }
            // The record carries a fresh GUID, is serialized to JSON and passed to
            // fnAddCloudRenderToPhotoList. Only the first GUID per task ID is kept in
            // renderIDAndGUIDDic.
            AddScreenshotRelationship re = new AddScreenshotRelationship();
            re.CloudRenderID = renderId;
            re.RoomGUID = NowRoomGuid;
            re.Type = NowImageType;

            re.gUID = Guid.NewGuid().ToString();
            tempGUID = re.gUID;
            if (renderIDAndGUIDDic != null)
            {
                if (!renderIDAndGUIDDic.ContainsKey(renderId))
                {
                    renderIDAndGUIDDic.Add(renderId, re.gUID);

                }
            }

            string jsonstr = JsonConvert.SerializeObject(re);

            CUserInterface.userInterface.fnAddCloudRenderToPhotoList(jsonstr);
            //开始一个渲染任务.
            starGetRenderingStatus(renderId, 0);
        }
        else
        {
            // The confirm button is re-enabled so the user can retry, while the dialog stays open.
            string message = "升级失败,请重试";
            PCController.pcController.showAlertMessage(message, 3);

            PCExampleClass upLoadHelper = new PCExampleClass();
            message += "ClickPhotoPanel RenderWithNewResolutionCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
                message = message + string.Format(" state: {0} data.ErrorMessage: ", isState) + data.ErrorMessage;
            upLoadHelper.UploadAppDiagnosisForError(message);

            UpConfirmBtn.interactable = true;
        }
    }
    private int maxTaskNum = 2;
    [HideInInspector]
    public List<int> renderTaskIDs = new List<int>();
    /// <summary>
    /// Maps task ID to its record GUID so completion or failure can restore tempGUID for that exact
    /// task.
    /// </summary>
    public Dictionary<int, string> renderIDAndGUIDDic = new Dictionary<int, string>();
    /// <summary>
    /// Registers OnUpdate with RoomStyleAndType unless RoomStyleAndType.Instance.IsRender is true.
    /// </summary>
    public void starGetRenderingStatus(int renderID, int progress)
    {
        if (!RoomStyleAndType.Instance.IsRender)
        {
            RoomStyleAndType.Instance.AddOnUpdate(OnUpdate);
        }
    }
    private float timerCount = 600;
    /// <summary>
    /// A single object that ReturnProgressData overwrites for each task status.
    /// </summary>
    private SetRenderProgressData setRenderData = new SetRenderProgressData();
    private float _elpise = 0;
    /// <summary>
    /// Sums the elapsed time passed in. Once the sum exceeds 5, it requests the status of every
    /// tracked task in one call and resets the sum to 0.
    /// </summary>
    private void OnUpdate(float timer)
    {
        _elpise += timer;
        if (_elpise > 5f)
        {
            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), renderTaskIDs, StatusCallBack);
            _elpise = 0;
        }
    }


    /// <summary>
    /// Valid resolutions per CloudRenderID from CanUpGrapCallBack; entries are removed once an
    /// upgrade is submitted, and the list is cleared on Close.
    /// </summary>
    public List<GetValidResolutionForRenderID> UpGrapList = new List<GetValidResolutionForRenderID>();
    /// <summary>
    /// Resolution IDs allowed for the selected render, copied in OpenUpGrap.
    /// </summary>
    private List<int> CanUpTypeList = new List<int>();
    /// <summary>
    /// Handles each returned task by status: 4 is failure, and every other status reports progress,
    /// with 3 also treated as completion. If the request itself failed, the error is logged and
    /// polling carries on.
    /// </summary>
    private void StatusCallBack(bool state, GetRenderProejctStatusReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            foreach (var req in data.Result)
            {
                if (req.Status == 4) //渲染失败
                {
                    // Removes the ID before renderAlert runs, so its count check can stop polling
                    // when this was the last task.
                    renderTaskIDs.Remove(req.ID);

                    if (RenderImageAndVideoController.renderImageAndVideoController != null)
                    {
                        if (RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs != null)
                        {
                            if (RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Count > 0)
                            {
                                RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Remove(req.ID);
                                RenderImageAndVideoController.renderImageAndVideoController.RenderSuccess = true;
                                RenderImageAndVideoController.renderImageAndVideoController.RenderCompeleteAnimi();
                            }
                        }
                    }
                    if (renderIDAndGUIDDic != null)
                    {

                        if (renderIDAndGUIDDic.ContainsKey(req.ID))
                        {

                            // Restores this task's GUID, so renderAlert passes this record rather
                            // than the latest submitted one to the deletion calls.
                            tempGUID = renderIDAndGUIDDic[req.ID];
                            renderIDAndGUIDDic.Remove(req.ID);
                        }
                    }
                    string message = MultilingualController.GetLocalizationStringByKey("渲染失败,请重新尝试.");
                    renderAlert(message, false);

                    Instance.renderTaskIDs.Remove(req.ID);

                    // Adds the server error and task ID to the uploaded diagnosis text, not to the
                    // alert that was already shown.
                    if (req.ErrorMessage != null)
                    {
                        message = message + "Error Message: " + req.ErrorMessage + " Render _data ID " + req.ID;
                    }
                    PCExampleClass upLoadHelper = new PCExampleClass();
                    upLoadHelper.UploadAppDiagnosisForError(message);
                }
                else
                {
                    // Progress is reported for every status except 4; ReturnProgressData turns
                    // status 3 into 100.
                    ReturnProgressData(req);
                    if (req.Status == 3)
                    {
                        renderTaskIDs.Remove(req.ID);

                        if (RenderImageAndVideoController.renderImageAndVideoController != null)
                        {
                            if (RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs != null)
                            {
                                if (RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Count > 0)
                                {
                                    RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Remove(req.ID);
                                    RenderImageAndVideoController.renderImageAndVideoController.RenderSuccess = true;
                                    RenderImageAndVideoController.renderImageAndVideoController.RenderCompeleteAnimi();
                                }
                            }
                        }

                        if (renderIDAndGUIDDic != null)
                        {

                            if (renderIDAndGUIDDic.ContainsKey(req.ID))
                            {

                                tempGUID = renderIDAndGUIDDic[req.ID];
                                renderIDAndGUIDDic.Remove(req.ID);
                            }
                        }
                        renderAlert(MultilingualController.GetLocalizationStringByKey("渲染完成"), true);

                        // A non-zero UpdateResolutionRenderID marks the finished task as an
                        // upgrade. Every entry in _renderImage with that CloudRenderID is passed
                        // to fnDeleteSolutionTexture and recorded in deleGUID.
                        if (req.UpdateResolutionRenderID != 0)
                        {
                            foreach (RoomImage item in _renderImage)
                            {
                                if (item.CloudRenderID == req.UpdateResolutionRenderID)
                                {

                                    CUserInterface.userInterface.fnDeleteSolutionTexture(item.imageID);

                                    deleGUID.Add(item.imageID);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // The status request failed as a whole: the error is logged and uploaded, and the
            // confirm button is re-enabled. Polling stays registered, so the next tick tries
            // again.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(MultilingualController.GetLocalizationStringByKey("获取渲染状态错误") + " : " + data.ErrorMessage, false);
            string message = "获取渲染状态错误";
            PCExampleClass upLoadHelper = new PCExampleClass();
            message += "StatusCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
                message = message + string.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            upLoadHelper.UploadAppDiagnosisForError(message);
            UpConfirmBtn.interactable = true;
        }
    }

    /// <summary>
    /// When flag is false (failure), passes tempGUID to fnDeleteSolutionTexture. A non-empty
    /// tempGUID is also forwarded to the picture library's DeleteCallBack when that window is
    /// active, then cleared. The alert shows in both cases, and polling is unregistered once no
    /// tasks remain.
    /// </summary>
    private void renderAlert(string alertMessage, bool flag)
    {
        if (!flag)
        {
            CUserInterface.userInterface.fnDeleteSolutionTexture(tempGUID);

            if (!string.IsNullOrEmpty(tempGUID))
            {
                List<string> delegui = new List<string>();
                delegui.Add(tempGUID);
                if (UIBaseManger.GetWindow<PictureLibraryPanel>().isActiveAndEnabled)
                {
                    UIBaseManger.GetWindow<PictureLibraryPanel>().DeleteCallBack(delegui, 1);
                }
                tempGUID = string.Empty;
            }
        }
        PCController.pcController.showAlertMessage(alertMessage, 3);
        if (renderTaskIDs.Count == 0)
        {
            RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);
        }
    }

    /// <summary>
    /// Reports one task's progress and export URLs as JSON through fnChangeCloudRenderProgress, and
    /// to the picture library when its window is active.
    /// </summary>
    private void ReturnProgressData(GetRenderProejctStatusReponseData data)
    {
        setRenderData.RenderID = data.ID;
        if (data.Status == 3)
        {
            setRenderData.RenderProgress = 100;
        }
        else
        {
            setRenderData.RenderProgress = data.Progress;
        }
        setRenderData.ImageURL = data.ExportImageUrl;
        setRenderData.SmallImageURL = data.ExportSmallImageUrl;

        string jsonstr = JsonConvert.SerializeObject(setRenderData);
        CUserInterface.userInterface.fnChangeCloudRenderProgress(jsonstr);

        if (UIBaseManger.GetWindow<PictureLibraryPanel>() != null)
        {
            if (UIBaseManger.GetWindow<PictureLibraryPanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<PictureLibraryPanel>().setCurRenderProgress("", data.Status, setRenderData);
            }
        }
    }

    /// <summary>
    /// Detaches the option listeners and then destroys the option objects immediately, so
    /// childCount is zero before the next CreateUpGrapPrefabs selects child 0. It also re-enables
    /// confirm.
    /// </summary>
    public void CloseUpGrap()
    {
        UpConfirmBtn.interactable = true;
        for (int i = UpGrapContent.childCount - 1; i >= 0; i--)
        {
            if (UpGrapContent.GetChild(i).GetComponent<UpGrapPrefabNode>() != null)
            {
                if (UpGrapContent.GetChild(i).GetComponent<UpGrapPrefabNode>().toggle != null)
                {
                    UpGrapContent.GetChild(i).GetComponent<UpGrapPrefabNode>().toggle.onValueChanged.RemoveAllListeners();
                }
            }
        }
        for (int i = UpGrapContent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(UpGrapContent.GetChild(i).gameObject);
        }
        // The dialog closes with its exit animation.
        UpGraphPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
    /// <summary>
    /// Reports the deleted GUIDs before clearing them, then resets the selection, nodes, upgrade
    /// state and loads. Render tasks and polling are left running.
    /// </summary>
    public void Close()
    {
        if (DeleteCallBack != null)
        {
            DeleteCallBack(deleGUID, 1);
        }
        url = null;
        Image.sprite = null;
        PhotoTexture = null;

        for (int i = ContTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ContTrans.GetChild(i).gameObject);
        }
        clickPhotoRightNodes.Clear();
        deleGUID.Clear();

        UpGrapList.Clear();

        // With the node list already empty, the setter disables both arrows; they are re-enabled
        // further down for the next Open.
        PageIndex = 0;
        NowResolutionId = 0;
        NowCloudRenderId = 0;
        NowRoomGuid = "";
        NowImageType = 0;
        NowCoin = 0;

        // Stops every load the panel started, including thumbnail loads, so none can write into
        // destroyed nodes or the cleared preview.
        foreach (IEnumerator item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();

        UpConfirmBtn.interactable = true;
        LeftBtn.interactable = true;
        RightBtn.interactable = true;
        // Closes through the PanelMoveXEvent exit animation.
        transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
    }
}
