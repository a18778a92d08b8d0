/*
 * Lets the user pick which room and solution images go into a generated PowerPoint, then hands
 * that selection and the product lists to ExportPPTv2. Images come either from a JSON image
 * library for the current program or from solution details fetched once per solution GUID. Each
 * source becomes one RoomPPT section, whose grids of toggleable image items are built under
 * PhotoContent. ParentContentNode records every grid so drag-and-drop can move items between rooms
 * and solutions. Export reads the toggles in RoomsPPT together with the ProductNode list set by
 * Open or openByOrdersData, and Close tears everything down so the next opening starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PC2UnityPalyer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Ionic.Zip;
using Ionic.Crc;
using Dou.Res;
using Newtonsoft.Json;



public class SelectPPTphotoPanel : MonoBehaviour
{
    /// <summary>
    /// Copied onto the exporter before each CreatePPT call.
    /// </summary>
    public string displayName;

    /// <summary>
    /// Holds one entry per image grid created by CreateRoomImages. CheckDragContent and NodeDragEnd
    /// search it to map a grid Transform back to its solution and room GUIDs, and Close empties it.
    /// </summary>
    public List<RoomNode> ParentContentNode = new List<RoomNode>();
    /// <summary>
    /// Holds one section per solution shown in the panel, in the order the sections were built.
    /// Export turns each section into one ExportPPTData, and NodeDragEnd moves image nodes between
    /// their pools.
    /// </summary>
    List<RoomPPT> RoomsPPT = new List<RoomPPT>();

    /// <summary>
    /// Links one image grid under PhotoContent to the solution and room its images belong to.
    /// RoomGuid is empty or null for the solution-level grid.
    /// </summary>
    public class RoomNode
    {
        public Transform content;
        public string SolutionGuid;
        public string RoomGuid;
        public string RoomName;
    }
    /// <summary>
    /// State for a single image item. ImageURL is the full image exported when the toggle is on,
    /// while the thumbnail shown in image is loaded from a separate small-image URL.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string ImageURL;
        public string RoomGUID;
        public Image image;
        public Toggle toggle;
        public Text TypeText;
    }
    /// <summary>
    /// Selectable images of one solution. _imagePool keeps the nodes of all its grids in creation
    /// order, so a pool index does not match an item's sibling index inside any one grid.
    /// </summary>
    public class RoomPPT
    {
        public string SolutionGuid;
        public string SolutionName;
        public List<MainImageNode> _imagePool = new List<MainImageNode>();

    }

    public Button BackBtn;
    public Button ExportBtn;
    public Transform PhotoContent;
    public GameObject ImageNameTitletextObj;
    public GameObject ImageNametextObj;
    public GameObject imageContentPrefab;
    public GameObject imagePrefab;
    public ScrollRect ScrollRect;

    /// <summary>
    /// Set by the JSON overload of CreateImages and reset to null by Close.
    /// </summary>
    public RoomImageLibrary ImageLibrary { get; set; } = null;
    /// <summary>
    /// Every thumbnail loader started by CreateRoomImages is kept here so Close can stop loads that
    /// are still running when the panel hides.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    /// <summary>
    /// Quotation rows that supply the products for each room. Export matches them to sections by
    /// solutionGUID, and rows with an empty solutionGUID feed the separate sample-room section.
    /// </summary>
    public List<QuotationProductNode> ProductNode;

    /// <summary>
    /// Chooses the product source and the exporter instance in Export; it is true only after
    /// openByOrdersData.
    /// </summary>
    private bool openByCustomDetailsPanel;

    /// <summary>
    /// Both buttons are wired once. The Export button acts on the panel's state at the moment it is
    /// clicked, including whichever toggles are on.
    /// </summary>
    void Awake()
    {
        BackBtn.onClick.AddListener(() => { Close(); });
        ExportBtn.onClick.AddListener(() => { CheckPPTtemplate(); });
    }
    /// <summary>
    /// Skips image selection entirely. The flag makes Export take every row's
    /// CustomDetailsPanelTempData and use a fresh ExportPPTv2. Any sections still left in RoomsPPT
    /// are exported as well, because Export reads them first.
    /// </summary>
    public void openByOrdersData(List<QuotationProductNode> productNode)
    {
        openByCustomDetailsPanel = true;
        ProductNode = productNode;
        Export(null);
    }
    /// <summary>
    /// Has two entry paths. From the furniture list, the panel shows itself and asks the external
    /// effect-picture library with type 2 and key "PhotoList". From the solution list, it requests
    /// details once per distinct solution and builds sections as the replies arrive.
    /// </summary>
    public void Open(List<QuotationProductNode> productNode)
    {
        openByCustomDetailsPanel = false;
        ProductNode = productNode;
        if (QuotationOrderPanel.Instance.openType == QuotationOrderPanel.OpenType.FurnitureList) //家具列表进入
        {
            gameObject.SetActive(true);
            UnityToPC.unityToPC.OpenEffectPictureLibraryType = 2;
            CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
        }
        else //方案列表进入
        {
            // Removes duplicates and empty values while keeping first-seen order. For example,
            // rows with "A", "", "A", "B" give ["A", "B"], so each solution is requested and shown
            // once.
            List<string> solutionGuids = new List<string>();
            for (int i = 0; i < ProductNode.Count; i++)
            {
                if (!string.IsNullOrEmpty(ProductNode[i].solutionGUID))
                {
                    if (!solutionGuids.Contains(ProductNode[i].solutionGUID))
                    {
                        solutionGuids.Add(ProductNode[i].solutionGUID);
                    }
                }
            }
            if (solutionGuids.Count > 0)
            {
                for (int i = 0; i < solutionGuids.Count; i++)
                {
                    // Each request answers through SolutionDetailsCallback, so the order of
                    // sections follows the order of the replies.
                    if (!string.IsNullOrEmpty(solutionGuids[i]))
                        PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), solutionGuids[i], SolutionDetailsCallback);
                }
            }
            else //无方案进入，纯白色样板间
            {
                // No solution is linked, so there are no images to choose and the export runs
                // straight away with only the sample-room products.
                CheckPPTtemplate();
            }
        }
    }
    /// <summary>
    /// 方案详情回调
    /// </summary>
    void SolutionDetailsCallback(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        if (data.IsOperationSuccess && data.Result != null)
        {
            if (data.Result.Images.Count > 0)
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
                CreateImages(data.Result.Images, data.Result.Name, data.Result.GUID, data.Result.Rooms);
            }
        }
    }
    /// <summary>
    /// 检查是否在监制系统配置过PPT模板
    /// </summary>
    public void CheckPPTtemplate()
    {
        Export(null);
    }
    /// <summary>
    /// 监制系统模板回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    public void TemplatePPTCallback(bool state, GetCustomerOrderTemplatePPTResultData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (!string.IsNullOrEmpty(data.Result.DownLoadUrl))
            {
                if (data.Result.DownLoadUrl.EndsWith(".ppt"))
                {
                    int insertIndex = data.Result.InsertPage;
                    // The cache name is the last URL segment. For example, a URL ending
                    // "/tpl/offer.ppt" maps to persistentDataPath + "/APP/offer.ppt", so two
                    // templates with the same file name share one cache entry.
                    string downloadPtah = Application.persistentDataPath + "/APP/";
                    string[] str = data.Result.DownLoadUrl.Split('/');
                    string filePath = downloadPtah + str[str.Length - 1];
                    if (System.IO.File.Exists(filePath))
                    { //已经下载过模板，则直接使用
                        Export(filePath, insertIndex);
                    }
                    else //下载模板
                    {
                        // The loading panel is closed while the prompt waits; Export reopens it on
                        // either answer.
                        ZFTools.CloseLoadingPanel();

                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("有PPT模板可用,是否下载?"), MultilingualController.GetLocalizationStringByKey("暂不下载"), MultilingualController.GetLocalizationStringByKey("开始下载"),
                            "", (bool n) =>
                            {
                                if (n)
                                {
                                    // Export runs with the path handed back by the download
                                    // callback, not with filePath.
                                    DownloadCanvas.Instance.StartDownload(data.Result.DownLoadUrl, filePath, (string path) =>
                                    {
                                        Export(path, insertIndex);
                                    });
                                }
                                else
                                {
                                    Export(null);
                                }
                            });
                    }
                    // Returning here keeps the fallback Export(null) below from starting a second
                    // export while the prompt or download is pending.
                    return;
                }
            }
        }
        //继续之前的流程
        Export(null);
    }
    /// <summary>
    /// 生成PPT方案
    /// </summary>
    /// <param name="TempletePath"></param>  模板本地路径
    /// <param name="insertIndex"></param>  插入方案页码
    public void Export(string TempletePath, int insertIndex = 0)
    {
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成PPT方案,请稍候..."));
        List<ExportPPTData> exportPPTDatas = new List<ExportPPTData>();
        #region 方案编辑器产品和图片
        // Only images whose toggle is on are exported. Hidden items of types 3 and 5 start with
        // their toggle off.
        if (RoomsPPT != null && RoomsPPT.Count > 0)
        {
            foreach (var item in RoomsPPT)
            {
                ExportPPTData exportPPTData = new ExportPPTData();
                exportPPTData.SolutionName = item.SolutionName;
                List<pptImage> pptImageList = new List<pptImage>();
                if (item._imagePool != null && item._imagePool.Count > 0)
                {
                    foreach (var ima in item._imagePool)
                    {
                        if (ima.toggle != null)
                        {
                            if (ima.toggle.isOn)
                            {
                                pptImage pptimg = new pptImage();
                                pptimg.ImageUrl = ima.ImageURL;
                                pptimg.RoomGuid = ima.RoomGUID;
                                pptImageList.Add(pptimg);
                            }
                        }
                    }
                }
                exportPPTData.ImageUrls = pptImageList;

                List<pptProduct> dicProducts = new List<pptProduct>();
                if (ProductNode != null && ProductNode.Count > 0)
                {
                    for (int i = 0; i < ProductNode.Count; i++)
                    {
                        // A product row joins a section only when its solutionGUID matches and its
                        // list item is active, so hidden rows are left out.
                        if (ProductNode[i].item != null && ProductNode[i].item.activeSelf && item.SolutionGuid == ProductNode[i].solutionGUID)
                        {
                            pptProduct PP = new pptProduct();
                            PP.RoomName = ProductNode[i].title.text;
                            PP.RoomGuid = ProductNode[i].RoomGuid;
                            PP.products = ProductNode[i].TempData;
                            dicProducts.Add(PP);
                        }
                    }
                }
                // Rooms with more products come first. For example, counts 5, 2, 8 give 8, 5, 2,
                // and OrderByDescending keeps the original order for equal counts.
                dicProducts = dicProducts.OrderByDescending(p => p.products.Count()).ToList();
                exportPPTData.dicProducts = dicProducts;

                exportPPTDatas.Add(exportPPTData);
            }
        }
        #endregion

        #region 样板间编辑器产品和图片
        // This section carries only products; it has no SolutionName and no images.
        ExportPPTData exportPPTData1 = new ExportPPTData();
        List<pptProduct> dicProducts1 = new List<pptProduct>();
        if (this.ProductNode != null && this.ProductNode.Count > 0)
        {
            for (int i = 0; i < this.ProductNode.Count; i++)
            {
                // When opened from orders data, every row is taken without filtering, using
                // titleStr and CustomDetailsPanelTempData. Otherwise a row must be active, have
                // products and have no solutionGUID, because rows with a solution were already
                // handled in the first region.
                if (openByCustomDetailsPanel)
                {
                    pptProduct PP = new pptProduct();
                    PP.RoomName = ProductNode[i].titleStr;
                    PP.RoomGuid = ProductNode[i].RoomGuid;
                    PP.products = ProductNode[i].CustomDetailsPanelTempData;
                    dicProducts1.Add(PP);
                }
                else if (ProductNode[i].TempData != null && ProductNode[i].TempData.Count > 0 && ProductNode[i].item != null && ProductNode[i].item.activeSelf && string.IsNullOrEmpty(ProductNode[i].solutionGUID))
                {
                    pptProduct PP = new pptProduct();
                    PP.RoomName = ProductNode[i].title.text;
                    PP.RoomGuid = ProductNode[i].RoomGuid;
                    PP.products = ProductNode[i].TempData;
                    dicProducts1.Add(PP);
                }
            }
            // The section is added only when at least one room qualified.
            if (dicProducts1.Count > 0)
            {
                dicProducts1 = dicProducts1.OrderByDescending(p => p.products.Count()).ToList();
                exportPPTData1.dicProducts = dicProducts1;
                exportPPTDatas.Add(exportPPTData1);
            }
        }
        #endregion

        // Reached only when RoomsPPT is empty and no product section was built. The user is told,
        // and the loading panel opened at the start is closed because no exporter will run.
        if (exportPPTDatas.Count == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("您的样板间暂无可生成数据"), 1);
            ZFTools.CloseLoadingPanel();
            return;
        }


        // The orders-data path uses its own ExportPPTv2 with the extra flag set to true, while the
        // normal path goes through the shared Instance.
        if (this.openByCustomDetailsPanel)
        {
            ExportPPTv2 exportPPTv = new ExportPPTv2();
            exportPPTv.displayName = this.displayName;
            exportPPTv.CreatePPT(exportPPTDatas, TempletePath, insertIndex, true);
        }
        else
        {
            ExportPPTv2.Instance.displayName = this.displayName;
            ExportPPTv2.Instance.CreatePPT(exportPPTDatas, TempletePath, insertIndex);
        }

    }

    /// <summary>
    /// Resets everything the panel built: sections, running thumbnail loads, grid records and all
    /// children of PhotoContent. DestroyImmediate removes the children at once, so grids built in
    /// the same frame afterwards do not sit beside old ones.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        ImageLibrary = null;
        RoomsPPT.Clear();
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }
        if (ParentContentNode.Count > 0)
        {
            ParentContentNode.Clear();
        }
        for (int i = PhotoContent.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(PhotoContent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Builds one section for the current program from a JSON RoomImageLibrary. Images with no
    /// RoomGUID go first, under a solution heading at font size 24, then one grid follows per room
    /// of currentProgramData in list order at size 20. Images whose RoomGUID matches no room are
    /// not shown. If the JSON yields no library or no images, nothing is built.
    /// </summary>
    public void CreateImages(string str)
    {
        ImageLibrary = JsonConvert.DeserializeObject<RoomImageLibrary>(str);
        if (ImageLibrary != null && ImageLibrary.RoomImages.Count > 0)
        {
            RoomPPT roomPPT = new RoomPPT();
            roomPPT.SolutionGuid = ShareMethods.currentProgramData.gUID;
            roomPPT.SolutionName = ShareMethods.currentProgramData.name;

            List<RoomImage> defaltRoomImages = new List<RoomImage>();
            foreach (RoomImage roomImages in ImageLibrary.RoomImages)
            {
                if (string.IsNullOrEmpty(roomImages.RoomGUID))
                {
                    defaltRoomImages.Add(roomImages);
                }
            }
            // The solution heading is created even when no image lacks a room; CreateRoomImages
            // then adds a heading with no grid.
            CreateRoomImages(defaltRoomImages, ref roomPPT, roomPPT.SolutionName, size: 24, IsSolution: true);

            for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
            {
                List<RoomImage> roomImages = new List<RoomImage>();
                for (int j = 0; j < ImageLibrary.RoomImages.Count; j++)
                {
                    if (ImageLibrary.RoomImages[j].RoomGUID == ShareMethods.currentProgramData.RoomList[i].gUID)
                    {
                        roomImages.Add(ImageLibrary.RoomImages[j]);
                    }
                }
                if (roomImages.Count > 0)
                {
                    // Rooms with no name are labelled with the localized placeholder.
                    string roomName = string.IsNullOrEmpty(ShareMethods.currentProgramData.RoomList[i].name) ? MultilingualController.GetLocalizationStringByKey("未命名") : ShareMethods.currentProgramData.RoomList[i].name;
                    CreateRoomImages(roomImages, ref roomPPT, roomName, size: 20);
                }
            }

            // A spacer from the room-name prefab, 200 units high, ends the section so the next
            // section starts below it.
            RectTransform ImageSizeDetal = Instantiate(ImageNametextObj, PhotoContent).transform.GetComponent<RectTransform>();
            if (ImageSizeDetal != null)
                ImageSizeDetal.sizeDelta = new Vector2(ImageSizeDetal.sizeDelta.x, 200);
            RoomsPPT.Add(roomPPT);
        }


    }

    /// <summary>
    /// Uses the same layout as the JSON overload, but for a solution fetched from the server.
    /// Images with no RoomGUID go under the solution heading, and the rest are grouped by the
    /// reply's room list. It runs once per reply, so several solutions appear as consecutive
    /// sections, each with its own RoomPPT entry.
    /// </summary>
    public void CreateImages(List<BuildingImages> images, string SolutionName, string SolutionGuid, List<BuildingdRooms> rooms)
    {
        if (images != null && images.Count > 0)
        {
            RoomPPT roomPPT = new RoomPPT();
            roomPPT.SolutionGuid = SolutionGuid;
            roomPPT.SolutionName = SolutionName;


            List<BuildingImages> defaltRoomImages = new List<BuildingImages>();
            foreach (BuildingImages roomImages in images)
            {
                if (string.IsNullOrEmpty(roomImages.RoomGUID))
                {
                    defaltRoomImages.Add(roomImages);
                }
            }
            CreateRoomImages(defaltRoomImages, ref roomPPT, SolutionName, size: 24, IsSolution: true);

            foreach (var item in rooms)
            {
                List<BuildingImages> roomImages = new List<BuildingImages>();
                foreach (BuildingImages roomImage in images)
                {
                    if (roomImage.RoomGUID == item.GUID)
                    {
                        roomImages.Add(roomImage);
                    }
                }
                if (roomImages.Count > 0)
                {
                    string roomName = string.IsNullOrEmpty(item.Name) ? MultilingualController.GetLocalizationStringByKey("未命名") : item.Name;
                    CreateRoomImages(roomImages, ref roomPPT, roomName, size: 20);
                }
            }
            // The trailing spacer for a fetched solution is 220 units high.
            RectTransform ImageSizeDetal = Instantiate(ImageNametextObj, PhotoContent).transform.GetComponent<RectTransform>();
            if (ImageSizeDetal != null)
                ImageSizeDetal.sizeDelta = new Vector2(ImageSizeDetal.sizeDelta.x, 220);
            RoomsPPT.Add(roomPPT);
        }
    }
    /// <summary>
    /// Adds a heading and, when there are images, one grid for a single room or solution group,
    /// appending the grid's nodes to roomppt._imagePool. IsSolution picks the title prefab and
    /// appends the localized library suffix to the name.
    /// </summary>
    void CreateRoomImages(List<BuildingImages> roomImages, ref RoomPPT roomppt, string name, int size = 22, bool IsSolution = false)
    {
        if (IsSolution)
        {
            GameObject roomGo = GameObject.Instantiate(ImageNameTitletextObj, PhotoContent);
            if (roomGo.transform.GetComponent<Text>() != null)
            {
                roomGo.transform.GetComponent<Text>().text = name + MultilingualController.GetLocalizationStringByKey("的图片库");
                roomGo.transform.GetComponent<Text>().fontSize = size;
            }
        }
        else
        {
            GameObject roomGo = GameObject.Instantiate(ImageNametextObj, PhotoContent);
            if (roomGo.transform.GetComponent<Text>() != null)
            {
                roomGo.transform.GetComponent<Text>().text = name;
                roomGo.transform.GetComponent<Text>().fontSize = size;
            }
        }

        if (roomImages.Count > 0)
        {
            GameObject content = GameObject.Instantiate(imageContentPrefab, PhotoContent);
            content.name = name;

            RoomNode roomNode = new RoomNode();
            roomNode.content = content.transform;
            // Every image in a group was selected by the same RoomGUID, so the first one stands
            // for the whole grid; for the solution group this value is empty or null.
            roomNode.RoomGuid = roomImages[0].RoomGUID;
            roomNode.SolutionGuid = roomppt.SolutionGuid;
            ParentContentNode.Add(roomNode);
            // New nodes are appended after any existing ones, so pool index i maps to roomImages[i
            // - start]. For example, a pool of 3 plus 4 images gives start 3, and indices 3 to 6
            // map to images 0 to 3.
            int start = roomppt._imagePool.Count;
            if (CreateImage(roomImages.Count, content.transform, ref roomppt._imagePool))
            {
                for (int i = start; i < roomppt._imagePool.Count; i++)
                {

                    // Types 3 and 5 are hidden and left unlabelled. Types 0, 1, 2 and 4 get a
                    // label from ZFTools.ReturnImageType, and any other type keeps the prefab's
                    // label text.
                    switch (roomImages[i - start].Type)
                    {
                        //外观图
                        case 0:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //平面图
                        case 1:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //效果图
                        case 2:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //图纸
                        case 3:
                            roomppt._imagePool[i].TypeText.text = "";
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                        //方位
                        case 4:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //方案中的微缩图案 过滤
                        case 5:
                            roomppt._imagePool[i].TypeText.text = "";
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                    }
                    // Every new item starts unselected, so Export takes only the images the user
                    // switches on.
                    roomppt._imagePool[i].toggle.isOn = false;
                    roomppt._imagePool[i].ImageURL = roomImages[i - start].ImageURL;
                    roomppt._imagePool[i].RoomGUID = roomImages[i - start].RoomGUID;
                    // The thumbnail is loaded from the small-image URL while ImageURL keeps the
                    // full image for export. The coroutine is recorded before it starts so Close
                    // can stop it.
                    Coroutines.Add(SelectPPTphotoPanelLoadSprite(roomImages[i - start].SmallImageURL, roomppt._imagePool[i].image));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                    if (roomppt._imagePool[i].item.GetComponent<DragInScrollItem>() != null)
                    {
                        roomppt._imagePool[i].item.GetComponent<DragInScrollItem>().ScrollRect = ScrollRect;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Overload for RoomImage entries from the JSON library. Its behaviour matches the
    /// BuildingImages version, except that it reads imagepath and SmallImageUrl for the two URLs.
    /// </summary>
    void CreateRoomImages(List<RoomImage> roomImages, ref RoomPPT roomppt, string name, int size = 22, bool IsSolution = false)
    {
        if (IsSolution)
        {
            GameObject roomGo = GameObject.Instantiate(ImageNameTitletextObj, PhotoContent);
            if (roomGo.transform.GetComponent<Text>() != null)
            {
                roomGo.transform.GetComponent<Text>().text = name + MultilingualController.GetLocalizationStringByKey("的图片库");
                roomGo.transform.GetComponent<Text>().fontSize = size;
            }
        }
        else
        {
            GameObject roomGo = GameObject.Instantiate(ImageNametextObj, PhotoContent);
            if (roomGo.transform.GetComponent<Text>() != null)
            {
                roomGo.transform.GetComponent<Text>().text = name;
                roomGo.transform.GetComponent<Text>().fontSize = size;
            }
        }

        if (roomImages.Count > 0)
        {
            GameObject content = GameObject.Instantiate(imageContentPrefab, PhotoContent);
            content.name = name;

            RoomNode roomNode = new RoomNode();
            roomNode.content = content.transform;
            roomNode.RoomGuid = roomImages[0].RoomGUID;
            roomNode.SolutionGuid = roomppt.SolutionGuid;
            ParentContentNode.Add(roomNode);
            int start = roomppt._imagePool.Count;
            if (CreateImage(roomImages.Count, content.transform, ref roomppt._imagePool))
            {
                for (int i = start; i < roomppt._imagePool.Count; i++)
                {

                    switch (roomImages[i - start].Type)
                    {
                        //外观图
                        case 0:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //平面图
                        case 1:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //效果图
                        case 2:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type); ;
                            break;
                        //图纸
                        case 3:
                            roomppt._imagePool[i].TypeText.text = "";
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                        //方位 需要风面
                        case 4:
                            roomppt._imagePool[i].TypeText.text = ZFTools.ReturnImageType(roomImages[i - start].Type);
                            break;
                        //方案中的微缩图案 过滤
                        case 5:
                            roomppt._imagePool[i].item.SetActive(false);
                            roomppt._imagePool[i].TypeText.text = "";
                            break;
                    }
                    roomppt._imagePool[i].toggle.isOn = false;
                    // For library images, the exported URL comes from imagepath.
                    roomppt._imagePool[i].ImageURL = roomImages[i - start].imagepath;
                    roomppt._imagePool[i].RoomGUID = roomImages[i - start].RoomGUID;
                    Coroutines.Add(SelectPPTphotoPanelLoadSprite(roomImages[i - start].SmallImageUrl, roomppt._imagePool[i].image));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                    if (roomppt._imagePool[i].item.GetComponent<DragInScrollItem>() != null)
                    {
                        roomppt._imagePool[i].item.GetComponent<DragInScrollItem>().ScrollRect = ScrollRect;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Instantiates count items under Content and adds a MainImageNode for each one to _imagePool.
    /// If the prefab or Content is missing, it returns false and adds nothing, and the caller then
    /// sets no URLs or thumbnails.
    /// </summary>
    bool CreateImage(int count, Transform Content, ref List<MainImageNode> _imagePool)
    {
        if (imagePrefab == null || Content == null)
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(imagePrefab, Content);
            // Each name is the item's index within this batch, so items in different grids can
            // share a name.
            go.name = i.ToString();
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            MainImageNode mainImageNode = new MainImageNode();
            mainImageNode.item = go;
            mainImageNode.image = go.GetComponent<Image>();
            mainImageNode.toggle = go.GetComponent<Toggle>();
            // The prefab must have a child named "Type" whose first child holds the Text;
            // otherwise this lookup throws.
            mainImageNode.TypeText = go.transform.Find("Type").GetChild(0).GetComponent<Text>();
            _imagePool.Add(mainImageNode);
        }
        return true;
    }

    /// <summary>
    /// Loads one thumbnail and assigns it as a sprite pivoted at the centre. An empty URL, a
    /// missing Image or a failed request leaves the current sprite untouched.
    /// </summary>
    IEnumerator SelectPPTphotoPanelLoadSprite(string url, Image image)
    {
        if (!string.IsNullOrEmpty(url) && image != null)
        {
            WWW request = new WWW(url);
            yield return request;
            if (request.isDone && string.IsNullOrEmpty(request.error))
            {
                Texture2D tx = request.texture;
                Sprite sp = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0.5f, 0.5f));
                image.sprite = sp;
            }
        }
    }
    /// <summary>
    /// Returns the first registered grid whose vertical band contains the pointer, treating the
    /// grid's position as its top edge and sizeDelta.y as its height. For example, a grid at y 800
    /// with height 300 matches y strictly between 500 and 800. Only y is compared, and null means
    /// the pointer is over no grid.
    /// </summary>
    public Transform CheckDragContent(Vector3 mousePos)
    {
        foreach (var item in ParentContentNode)
        {
            float ItemContentHeightOffset = item.content.GetComponent<RectTransform>().sizeDelta.y;
            if (mousePos.y > item.content.position.y - ItemContentHeightOffset && mousePos.y < item.content.position.y)
            {
                return item.content;
            }
        }
        return null;
    }
    /// <summary>
    /// Finishes a drag. If NewContent is a registered grid with a solution, the item moves there
    /// and takes the target room GUID, switching to the target solution's pool when the solution
    /// differs. Otherwise the item returns to OldContent. Every grid's layout is then rebuilt.
    /// </summary>
    public void NodeDragEnd(Transform NewContent, Transform OldContent, Transform Node)
    {
        string solutionGuid = null;
        string roomGuid = null;
        foreach (var item in ParentContentNode)
        {
            if (item.content == NewContent)
            {
                solutionGuid = item.SolutionGuid;
                roomGuid = item.RoomGuid;
                break;
            }
        }

        // A target that is not in ParentContentNode, or that has an empty solution GUID, counts as
        // an invalid drop.
        if (!string.IsNullOrEmpty(solutionGuid))
        {
            Node.SetParent(NewContent);
            MainImageNode tempMainImageNode = null;
            bool findOut = false;
            for (int i = 0; i < RoomsPPT.Count; i++)
            {
                for (int j = 0; j < RoomsPPT[i]._imagePool.Count; j++)
                {
                    if (RoomsPPT[i]._imagePool[j].item.transform == Node)
                    {
                        // The room GUID is updated before the solution check, so it applies to
                        // drags both within and between solutions.
                        RoomsPPT[i]._imagePool[j].RoomGUID = roomGuid;
                        if (solutionGuid != RoomsPPT[i].SolutionGuid)
                        {
                            tempMainImageNode = RoomsPPT[i]._imagePool[j];
                            // Moving the node from the source pool to the target pool makes Export
                            // list the image under its new solution.
                            RoomsPPT[i]._imagePool.RemoveAt(j);
                            findOut = true;
                            break;
                        }
                        else
                        {
                            findOut = true;
                        }
                    }
                    if (findOut)
                        break;
                }
                if (findOut)
                    break;
            }
            // The node is appended at the end of the target pool, so its pool position need not
            // match its new place in the grid.
            if (findOut && tempMainImageNode != null)
            {
                for (int i = 0; i < RoomsPPT.Count; i++)
                {
                    if (solutionGuid == RoomsPPT[i].SolutionGuid)
                    {
                        RoomsPPT[i]._imagePool.Add(tempMainImageNode);
                        break;
                    }
                }
            }
        }
        else
        {
            Node.SetParent(OldContent);
        }
        // Every grid is rebuilt because both the source grid and the target grid may have changed
        // size.
        foreach (var item in ParentContentNode)
        {
            if (item.content && item.content != null && item.content.GetComponent<RectTransform>() != null)
            {
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(item.content.GetComponent<RectTransform>());
            }
        }
    }
}
