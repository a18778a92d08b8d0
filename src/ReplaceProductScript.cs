/*
 * Runs the in-place replace session for placed room products, doors, windows and wall holes, and
 * applies picked material textures to floors, ceilings, wall sides and their bands.
 * openReplaceProduct parses the session JSON and snapshots the product ID of every live object of
 * the session's kind by GUID. changeProGUIDs records which GUIDs were swapped. closeReplaceProduct
 * then either turns snapshot and current IDs into one undo/redo step or hands off to
 * recoverAllProduct, which swaps the originals back. The create...Callback methods start
 * coroutines that move a freshly loaded model's children into the existing 3D object and rescale
 * it, while the create...Texture methods parse an underscore-separated key, optionally check the
 * picked ID and record undo before editing DTOs, then assign cached textures; the session methods
 * share the snapshot dictionary and changed-GUID list, so a session must be opened before it is
 * edited, closed or recovered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// MonoBehaviour reached through the static Instance; the coroutines below run on this component,
/// so Unity stops them if its GameObject is deactivated or destroyed.
/// </summary>
public class ReplaceProductScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is only usable once this component has awoken; a second instance
    /// would overwrite it.
    /// </summary>
    public static ReplaceProductScript Instance;
    /// <summary>
    /// Session request deserialized in openReplaceProduct and set to null at the end of
    /// closeReplaceProduct. Its type picks the object family used by every switch below (0 room
    /// products, 1 doors, 2 windows, 3 holes), productGUID names the clicked object, and
    /// originalProductID is the fallback old ID for replaceAllIdenticalProduct.
    /// </summary>
    OpenReplaceProductData replaceProductData;
    /// 记录当前鼠标点击的产品ID (为了支持筛选中的产品，一键替换所有选中的产品为重复产品;同时也为了解智家产品真机不听话问题)
    private string curProductID { get; set; }
    //key : guid 用来记录之前使用的产品
    Dictionary<string, string> allOriginalProductDic = new Dictionary<string, string>();
    //记录被修改的产品
    List<string> changedProGUIDs = new List<string>();
    //是否已经被修改
    private bool isChange = false;
    //重置2D客厅背景
    public GameObject FasMask2DBG;
    /// <summary>
    /// Shown on FasMask2DBG's UITexture in 2D mode only: def2DBGTex when the session closes,
    /// replacePro2DBGTex when it opens. In 3D the background is left alone.
    /// </summary>
    public Texture2D def2DBGTex;
    public Texture2D replacePro2DBGTex;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
       
    }

    //获取是否修改产品产品
    public string isChangeProduct()
    {
        // Reports isChange as a string flag: "1" once changeProGUIDs has run in the current
        // session, "0" before that and after open, close or recover reset it.
        string js = "0";
        if (isChange)
        {
            js = "1";
        }
        return js;
    }

    /// 打开替换产品界面
    public void openReplaceProduct(string json)
    {
        // Only the 2D view swaps its background; closeReplaceProduct puts the default texture back
        // under the same condition.
        if (FasMask2DBG != null && !ShareMethods.is3D)
        {
            FasMask2DBG.GetComponent<UITexture>().mainTexture = replacePro2DBGTex;
        }
        //关闭提示文字
        if (ShareMethods.is3D)
        {
            // Hides the selection arrow, and in 2D both wall-size overlays, while the replace view
            // is open; closeReplaceProduct shows them again, but only for type 0 sessions.
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false, null, null);
        }
        else
        {
            DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null);
            DrawLineTo2D.current.showWallSize = false;
            DrawWallSizeInfo.showWallSize = false;
        }
        // Newtonsoft maps the JSON onto OpenReplaceProductData; the fields read later are type,
        // productGUID and originalProductID.
        replaceProductData = JsonConvert.DeserializeObject<OpenReplaceProductData>(json);
        // Fresh collections so a previous session's snapshot and edits cannot leak into this one,
        // since both recovery and the undo step are built only from these.
        curProductID = null;
        allOriginalProductDic = new Dictionary<string, string>();
        changedProGUIDs = new List<string>();
        // Types 1, 2 and 3 all snapshot through saveAllDoorWinHoleDefData, which branches on type
        // itself; type 0 and any unlisted value snapshot room products.
        switch (replaceProductData.type)
        {
            case 0:
                saveAllProDefData();
                break;
            case 1:
                saveAllDoorWinHoleDefData();
                break;
            case 2:
                //窗数据
                saveAllDoorWinHoleDefData();
                break;
            case 3:
                //洞数据
                saveAllDoorWinHoleDefData();
                break;
            default:
                saveAllProDefData();
                break;
        }
        //标记状态未修改
        isChange = false;
        // Both flags stay on until closeReplaceProduct; the model coroutines read
        // IsOpenRelplacView to decide how to restore the selection after a swap.
        CSencesController.Instance.IsLock2Dand3D = true;
        CSencesController.Instance.IsOpenRelplacView = true;
    }

    /// 关闭替换产品界面
    /// <param name="isSaveChange">是否保存修改，不保存时撤销所有修改</param>
    public void closeReplaceProduct(bool isSaveChange)
    {
        // Background restore mirrors the open step and again applies to 2D only.
        if (FasMask2DBG != null && !ShareMethods.is3D)
        {
            FasMask2DBG.GetComponent<UITexture>().mainTexture = def2DBGTex;
        }
        // When saving with no swap made (isChange still false) nothing is recorded and the scene
        // stays as it is.
        if (isSaveChange)
        {
            if (isChange)
            {
                //替换后的产品ID
                Dictionary<string, string> newProductDic = new Dictionary<string, string>();
                //替换前的产品ID
                Dictionary<string, string> oldProductDic = new Dictionary<string, string>();
                // Builds matching old/new ID maps keyed by GUID: old from the open-time snapshot,
                // new from the DTO as it is now. For example GUID g1 snapshotted as "101" and now
                // holding "205" gives old {g1:"101"} and new {g1:"205"}. A GUID is skipped when
                // its DTO is no longer found or it was not in the snapshot. changeProGUIDs keeps
                // the list free of duplicates, so Add never meets an existing key.
                foreach (string proGUID in changedProGUIDs)
                {
                    switch (replaceProductData.type)
                    {
                        case 0:
                            RoomProductDto productDto = ShareMethods.GetProductDataByGUID(proGUID);
                            if (productDto != null && allOriginalProductDic.ContainsKey(proGUID))
                            {
                                oldProductDic.Add(proGUID, allOriginalProductDic[proGUID]);
                                newProductDic.Add(proGUID, productDto.productID);
                            }
                            break;
                        case 1:
                            RoomWallDoorDto doorDto = ShareMethods.GetDoorDataByGUID(proGUID);
                            if (doorDto != null && allOriginalProductDic.ContainsKey(proGUID))
                            {
                                oldProductDic.Add(proGUID, allOriginalProductDic[proGUID]);
                                newProductDic.Add(proGUID, doorDto.doorProductID);
                            }
                            break;
                        case 2:
                            RoomWallWindowDto windowDto = ShareMethods.GetWindowDataByGUID(proGUID);
                            if (windowDto != null && allOriginalProductDic.ContainsKey(proGUID))
                            {
                                oldProductDic.Add(proGUID, allOriginalProductDic[proGUID]);
                                newProductDic.Add(proGUID, windowDto.doorProductID);
                            }
                            break;
                        case 3:
                            RoomWallHoleDto holeDto = ShareMethods.GetHoleDataByGUID(proGUID);
                            if (holeDto != null && allOriginalProductDic.ContainsKey(proGUID))
                            {
                                oldProductDic.Add(proGUID, allOriginalProductDic[proGUID]);
                                newProductDic.Add(proGUID, holeDto.doorProductID);
                            }
                            break;
                    }
                }
                //插入撤销恢复
                if (ShareMethods.is3D)
                {
                    // All swaps of the session go in as a single step on the 3D undo stack, with
                    // the kind matching the session type; an unlisted type records nothing.
                    switch (replaceProductData.type)
                    {
                        case 0:
                            CHous3D_UndoAndRedo.Instance.InsertPCReplaceUndoAndRedo(ThreeDUndoOrRedoType.PCReplace_Product, oldProductDic, newProductDic);
                            break;
                        case 1:
                            CHous3D_UndoAndRedo.Instance.InsertPCReplaceUndoAndRedo(ThreeDUndoOrRedoType.PCReplace_Door, oldProductDic, newProductDic);
                            break;
                        case 2:
                            CHous3D_UndoAndRedo.Instance.InsertPCReplaceUndoAndRedo(ThreeDUndoOrRedoType.PCReplace_Win, oldProductDic, newProductDic);
                            break;
                        case 3:
                            CHous3D_UndoAndRedo.Instance.InsertPCReplaceUndoAndRedo(ThreeDUndoOrRedoType.PCReplace_Hole, oldProductDic, newProductDic);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Same grouping on the 2D undo stack when the scene is in 2D.
                    switch (replaceProductData.type)
                    {
                        case 0:
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertPCReplaceUndoAndRedo(UndoOrRedoType.PCReplace_Product, oldProductDic, newProductDic);
                            break;
                        case 1:
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertPCReplaceUndoAndRedo(UndoOrRedoType.PCReplace_Door, oldProductDic, newProductDic);
                            break;
                        case 2:
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertPCReplaceUndoAndRedo(UndoOrRedoType.PCReplace_Win, oldProductDic, newProductDic);
                            break;
                        case 3:
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertPCReplaceUndoAndRedo(UndoOrRedoType.PCReplace_Hole, oldProductDic, newProductDic);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        else
        {
            // Cancel path: every swapped object is re-created from its snapshot ID.
            recoverAllProduct();
        }
        // Runs after both the save and the cancel path, unlocking 2D/3D switching and clearing the
        // view flag the coroutines check.
        CSencesController.Instance.IsLock2Dand3D = false;
        CSencesController.Instance.IsOpenRelplacView = false;
        //恢复选中产品的箭头与尺寸显示
        if (replaceProductData.type == 0)
        {
            // Re-shows the arrow for the session's clicked product, looking up its object and DTO
            // again by productGUID; in 2D the wall-size overlays come back too and refreshWallSize
            // redraws them.
            if (ShareMethods.is3D)
            {
                GameObject product3DGObj = ShareMethods.GetProduct3DGObj(replaceProductData.productGUID);
                RoomProductDto productDto = ShareMethods.GetProductDataByGUID(replaceProductData.productGUID);
                ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, product3DGObj, productDto);
            }
            else
            {
                GameObject product2DGObj = ShareMethods.GetProductGObj(replaceProductData.productGUID, null);
                DragFurnitureOrDoorWin.current.openOrCloseArrow2D(true, product2DGObj);
                DrawLineTo2D.current.showWallSize = true;
                DrawWallSizeInfo.showWallSize = true;
                DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
            }
        }
        // Full reset, so isChangeProduct reports "0" and close or recover need a new
        // openReplaceProduct before they can run again, as both read replaceProductData.type.
        replaceProductData = null;
        isChange = false;
        curProductID = null;
        changedProGUIDs.Clear();
        allOriginalProductDic.Clear();
    }

    /// 保存产品默认信息
    private void saveAllProDefData()
    {
        // Snapshot of every live room product: null entries and DeleteStatus 1 are skipped, and
        // when a GUID appears twice the first product ID is kept.
        foreach (RoomProductDto roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roomProductDto == null || roomProductDto.DeleteStatus == 1)
            {
                continue;
            }

            if (!allOriginalProductDic.ContainsKey(roomProductDto.gUID))
            {
                allOriginalProductDic.Add(roomProductDto.gUID, roomProductDto.productID);
            }
        }
    }

    //保存当前设计方案里面所有的门门洞窗数据
    private void saveAllDoorWinHoleDefData()
    {
        // Snapshot for door, window and hole sessions: walks every live wall and reads only the
        // list matching the session type, so type 0 would add nothing here. As with products, null
        // or deleted entries are skipped and the first ID per GUID wins.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            //门 
            if (replaceProductData.type == 1)
            {
                // Doors, windows and holes all keep their product ID in doorProductID, which is
                // also the field closeReplaceProduct reads as the new ID.
                foreach (RoomWallDoorDto roomWallDoorDto in wall.WallDoorList)
                {
                    if (roomWallDoorDto == null || roomWallDoorDto.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!allOriginalProductDic.ContainsKey(roomWallDoorDto.gUID))
                    {
                        allOriginalProductDic.Add(roomWallDoorDto.gUID, roomWallDoorDto.doorProductID);
                    }
                }
            }
            //窗
            else if (replaceProductData.type == 2)
            {
                foreach (RoomWallWindowDto roomWallWindowDto in wall.WallWindowList)
                {
                    if (roomWallWindowDto == null || roomWallWindowDto.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!allOriginalProductDic.ContainsKey(roomWallWindowDto.gUID))
                    {
                        allOriginalProductDic.Add(roomWallWindowDto.gUID, roomWallWindowDto.doorProductID);
                    }
                }
            }
            //洞
            else if (replaceProductData.type == 3)
            {
                foreach (RoomWallHoleDto roomWallHoleDto in wall.WallHoleList)
                {
                    if (roomWallHoleDto == null || roomWallHoleDto.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (!allOriginalProductDic.ContainsKey(roomWallHoleDto.gUID))
                    {
                        allOriginalProductDic.Add(roomWallHoleDto.gUID, roomWallHoleDto.doorProductID);
                    }
                }
            }
        }
    }

    /// 替换所有相同的产品
    public void replaceAllIdenticalProduct(string json)
    {
        // Empty input shows a localized toast with the raw string appended; non-empty input is
        // resolved through fnGetProducts and must give a non-empty ID and a non-zero CategoryID
        // before anything is replaced.
        if (!string.IsNullOrEmpty(json))
        {
            string replaceJson = json;
            Products newProduct = CSencesController.Instance.fnGetProducts(replaceJson);
            if (!string.IsNullOrEmpty(newProduct.ID) && newProduct.CategoryID != 0)
            {
                // The ID passed as the old one is the last clicked product's ID (curProductID, set
                // by changeProGUIDs), falling back to originalProductID from the session JSON when
                // nothing was clicked yet. For example, after a click on a product whose ID is
                // "205", the bulk replace passes "205" instead of the session's original ID.
                string clickOldID = curProductID;
                if (string.IsNullOrEmpty(clickOldID))
                {
                    clickOldID = this.replaceProductData.originalProductID;
                }
                DragEndCreateLoadingBox.ReplaceProductByProductDto(newProduct, clickOldID, true);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("选择的产品数据有问题,请刷新列表后再次尝试", 0);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("数据有问题,请刷新列表后再次尝试") + " " + json, 0);
        }
    }

    /// 产品就地替换修改数据存储
    /// <param name="changes">可能为null 一键替换时选择了重复的产品，GUID项目多个</param>
    /// <param name="proGUID">具体点击的产品GUID</param>
    public void changeProGUIDs(List<string> changes, string proGUID, string curProID)
    {
        // Called after each swap; it marks the session changed and records the clicked product's
        // ID for later bulk replaces.
        this.isChange = true;
        this.curProductID = curProID;
        // Null or empty GUIDs are ignored, and the Contains check keeps the list unique.
        if (!string.IsNullOrEmpty(proGUID) && !this.changedProGUIDs.Contains(proGUID))
        {
            this.changedProGUIDs.Add(proGUID);
        }
        if (changes != null && changes.Count > 0)
        {
            // Union appends only GUIDs not yet present and keeps order, e.g. [a] with changes [b,
            // a, c] becomes [a, b, c]. The field is replaced by a new list rather than edited in
            // place.
            this.changedProGUIDs = this.changedProGUIDs.Union(changes).ToList<string>();
        }
    }

    /// 关闭就地替换窗口时 撤销所有修改
    public void recoverAllProduct()
    {
        // Restore path for a cancelled session: it clears isChange and curProductID, resolves each
        // distinct original product ID once, then re-creates every changed object with it. GUIDs
        // missing from the snapshot are left as they are.
        curProductID = null;
        isChange = false;
        //创建替换后的产品ID集合
        Dictionary<string, Products> replacedProDic = new Dictionary<string, Products>();
        // Caches Products by original ID, so three GUIDs that all started as "101" cost a single
        // fnGetProducts call.
        foreach (string proGUID in changedProGUIDs)
        {
            if (allOriginalProductDic.ContainsKey(proGUID))
            {
                string proID = allOriginalProductDic[proGUID];
                if (!replacedProDic.ContainsKey(proID))
                {
                    Products roomProDto = CSencesController.Instance.fnGetProducts(proID);
                    replacedProDic.Add(proID, roomProDto);
                }
            }
        }
        // The creation call follows the session type: room products go through replaceProductData,
        // doors, windows and holes through replaceDoorWinHoleData with the type passed on; both
        // get false as their flag, where the bulk replace passes true.
        foreach (string proGUID in changedProGUIDs)
        {
            switch (replaceProductData.type)
            {
                case 0:
                    //产品
                    if (allOriginalProductDic.ContainsKey(proGUID))
                    {
                        string proID = allOriginalProductDic[proGUID];
                        if (replacedProDic.ContainsKey(proID))
                        {
                            //创建产品
                            DragEndCreateLoadingBox.replaceProductData(replacedProDic[proID], proGUID, false);
                        }
                    }
                    break;
                case 1:
                    //门
                    //重新赋值产品ID 避免替换时产品的支持状况判断不正确
                    if (allOriginalProductDic.ContainsKey(proGUID))
                    {
                        string proID = allOriginalProductDic[proGUID];
                        if (replacedProDic.ContainsKey(proID))
                        {
                            //创建门
                            DragEndCreateLoadingBox.replaceDoorWinHoleData(replacedProDic[proID], proGUID, false, replaceProductData.type);
                        }
                    }
                    break;
                case 2:
                    //窗
                    if (allOriginalProductDic.ContainsKey(proGUID))
                    {
                        string proID = allOriginalProductDic[proGUID];
                        if (replacedProDic.ContainsKey(proID))
                        {
                            //创建窗
                            DragEndCreateLoadingBox.replaceDoorWinHoleData(replacedProDic[proID], proGUID, false, replaceProductData.type);
                        }
                    }
                    break;
                case 3:
                default:
                    //洞
                    if (allOriginalProductDic.ContainsKey(proGUID))
                    {
                        string proID = allOriginalProductDic[proGUID];
                        if (replacedProDic.ContainsKey(proID))
                        {
                            //创建洞
                            DragEndCreateLoadingBox.replaceDoorWinHoleData(replacedProDic[proID], proGUID, false, replaceProductData.type);
                        }
                    }
                    break;
            }
        }
        // Only the edit list is cleared here; the snapshot stays until closeReplaceProduct clears
        // it.
        changedProGUIDs.Clear();
    }

    /// 创建产品
    public void createReplaceProductGObjIn3DCallback(Products proDto, RoomProductDto _croomProDto, float wNum = 0)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // The rebuild runs as a coroutine on this component; wNum defaults to 0, which makes the
        // forward shift for modeling-wall products zero.
        StartCoroutine(createReplaceProductGObjIn3D(proDto, _croomProDto, wNum));
    }

    /// 异步创建产品
    IEnumerator createReplaceProductGObjIn3D(Products proDto, RoomProductDto _croomProDto, float wNum)
    {
        //3D全部加载之后，开始加载模型
        yield return 0;
        // After a one-frame wait, products flagged by CheckRoomProductIsPinHua and the two
        // GuiZaoNi sorts skip the model swap entirely and go straight to the final wait and
        // loading reset.
        if (!ShareMethods.shareMethods.CheckRoomProductIsPinHua(_croomProDto) && proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai && proDto.proSort != ProduceSortList.defaultGuiZaoNiChanPin)
        {
            //寻找模型路径
            string typeStr = proDto.ModelList[0].U3DFileUrl;
            // Needs ModelList to have a first entry and its model already loaded in
            // loaderObjectDic under U3DFileUrl; otherwise, if the 3D object exists, only its info
            // and box collider are updated in the branch further down.
            if (typeStr != null && typeStr.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(typeStr))
            {
                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
                GameObject _old3DGobj = ShareMethods.GetProduct3DGObj(_croomProDto.gUID);
                // The clone only donates children: they are moved onto the existing object, which
                // keeps its root, position, components and name, and the emptied clone is
                // destroyed a frame later.
                GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[typeStr]) as GameObject;
                ShareMethods.setModeTag(_3DGObj);
                //偷换碰撞体,障碍物需要添加
                ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                string furnitureXNTName = "Furniture_XNT";
                GameObject xntGObj = null;
                FurnitureInfo3D _old3DGobjFurnitureInfo3D = null;
                //清除旧的碰撞体
                for (int i = _old3DGobj.transform.GetChild(0).childCount - 1; i >= 0; i--)
                {
                    // Loops backwards because DestroyImmediate removes a child at once and shifts
                    // the remaining indices. Every child goes; the FurnitureInfo3D of the one
                    // named Furniture_XNT or containing _xnt (case-insensitive) is kept to be
                    // copied onto the new collider.
                    GameObject go = _old3DGobj.transform.GetChild(0).GetChild(i).gameObject;
                    if (go.name.ToLower() == furnitureXNTName.ToLower() || go.name.ToLower().Contains("_xnt"))
                    {
                        _old3DGobjFurnitureInfo3D = go.GetComponent<FurnitureInfo3D>();
                    }
                    DestroyImmediate(go);
                }
                //复制新的碰撞体
                for (int i = _3DGObj.transform.GetChild(0).childCount - 1; i >= 0; i--)
                {
                    // Also backwards, since re-parenting a child removes it from the clone and
                    // shifts the indices the same way.
                    GameObject go = _3DGObj.transform.GetChild(0).GetChild(i).gameObject;
                    if (go.name.ToLower() == furnitureXNTName.ToLower() || go.name.ToLower().Contains("_xnt"))
                    {
                        FurnitureInfo3D furnitureInfo3D = go.GetComponent<FurnitureInfo3D>();
                        if (furnitureInfo3D == null)
                        {
                            furnitureInfo3D = go.AddComponent<FurnitureInfo3D>();
                        }
                        // The new collider takes type, GUID, sort and furniture link from the
                        // removed one and the new Products as dtoParms, so it stays tied to the
                        // same room DTO. This relies on the old object having had an XNT child
                        // with FurnitureInfo3D.
                        furnitureInfo3D.myType = _old3DGobjFurnitureInfo3D.myType;
                        furnitureInfo3D.myProGUID = _old3DGobjFurnitureInfo3D.myProGUID;
                        furnitureInfo3D.myProSort = _old3DGobjFurnitureInfo3D.myProSort;
                        furnitureInfo3D.furniture = _old3DGobjFurnitureInfo3D.furniture;
                        furnitureInfo3D.dtoParms = proDto;
                        // Wall-hosted products get parentWall resolved from the DTO's wallGUID;
                        // for others parentWall is not set here.
                        if (!string.IsNullOrEmpty(_croomProDto.wallGUID))
                        {
                            RoomWallDto wallData = ShareMethods.GetWallDataByGUID(_croomProDto.wallGUID);
                            furnitureInfo3D.parentWall = ShareMethods.GetWallGObj(wallData);
                        }
                        xntGObj = go;
                    }
                    // Assigning transform.parent keeps the world pose and rewrites local values,
                    // so the clone's local rotation, position and scale are saved first and
                    // written back, keeping each child where it sat relative to the model root.
                    UnityEngine.Quaternion savedLocalRotation = go.transform.localRotation;
                    Vector3 savedLocalPosition = go.transform.localPosition;
                    Vector3 savedLocalScale = go.transform.localScale;
                    go.transform.parent = _old3DGobj.transform.GetChild(0);
                    go.transform.localScale = savedLocalScale;
                    go.transform.localRotation = savedLocalRotation;
                    go.transform.localPosition = savedLocalPosition;
                }
                //仅仅为了3D下替换门洞窗产品时产品的生成，模型和坐标的位置发生变化。为了进入3D后产品的脉冲选中效果可以正常显示
                if (ShareMethods.is3D && CSencesController.Instance.IsOpenRelplacView)
                {
                    // Only the session's clicked product, while the replace view is open in 3D,
                    // loses the HighlightableObject on its collider's parent; other swapped
                    // products keep theirs.
                    if (_croomProDto.gUID == replaceProductData.productGUID && xntGObj != null && xntGObj.transform.parent != null
                    && xntGObj.transform.parent.GetComponent<HighlightableObject>() != null)
                    {
                        DestroyImmediate(xntGObj.transform.parent.GetComponent<HighlightableObject>());
                    }
                }
                // Waits for end of frame before destroying the emptied clone; from here on only
                // the old object is touched.
                yield return new WaitForEndOfFrame();
                DestroyImmediate(_3DGObj);
                //调整模型大小
                string[] originalSize = _croomProDto.originalSize.Split('_');
                string[] realSize = _croomProDto.realSize.Split('_');
                //3D模式墙挂类产品：在替换门ID时，数据源中依然是挂在墙上，但是_old3DGobj刚刚被删除了，所以要重新搞到挂在墙上的状态~~
                if (_croomProDto.checkIsModelingWall())
                {
                    // The root's scale is reset and it moves along its local forward by wNum /
                    // exceptNum / 10 / 2; the new local x and z, multiplied back by exceptNum, are
                    // written into the DTO as "x_z" so data and scene agree.
                    _old3DGobj.transform.localScale = UnityEngine.Vector3.one;
                    _old3DGobj.transform.Translate(UnityEngine.Vector3.forward * (wNum / ShareMethods.exceptNum / 10f / 2f));
                    _croomProDto.coordinate = (_old3DGobj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_old3DGobj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                }
                // zScale is real[0]/original[0]; xScale uses index 2 and yScale index 1, each left
                // at 1 when the original part is "0". Example: original "1000_500_800" and real
                // "2000_500_400" give zScale 2, yScale 1 and xScale 0.5, applied below as
                // Vector3(2, 0.5, 1).
                float zScale = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
                float xScale = 1.0f;
                if (originalSize[2] != "0")
                {
                    xScale = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
                }
                float yScale = 1.0f;
                if (originalSize[1] != "0")
                {
                    yScale = float.Parse(realSize[1]) / float.Parse(originalSize[1]);
                }
                //防止在墙身上的产品会跟随墙体一起拉伸
                if (_croomProDto.wallGUID != null && _croomProDto.wallGUID.Length > 0 && !_croomProDto.wallGUID.Contains("_3DFloor"))
                {
                    // Wall-hosted products (wallGUID set and not containing "_3DFloor") scale the
                    // root; category 7333 products rescale the root themselves, and all others
                    // scale only the first child, leaving the root's scale as it was.
                    _old3DGobj.transform.localScale = new UnityEngine.Vector3(zScale, xScale, yScale);
                }
                else if (_croomProDto.categoryID == 7333)
                {
                    _old3DGobj.transform.localScale = UnityEngine.Vector3.one;
                    // Category 7333 resets the root and scales it with the same axis order (index
                    // 0, 2, 1), parsing the originals through StringToFloat.
                    float _lianXianScale = float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]);
                    _old3DGobj.transform.localScale = new UnityEngine.Vector3(
                        float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]), _lianXianScale,
                        float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]));
                }
                else
                {
                    _old3DGobj.transform.GetChild(0).localScale = new UnityEngine.Vector3(zScale, xScale, yScale);
                }
                if (_old3DGobj != null)
                {
                    //设置材质
                    //造型类背景墙特殊处理,单独处理 木门不share贴图
                    if (proDto.proSort != ProduceSortList.defaultZaoXinQiang || proDto.CategoryID != 22290)
                    {
                        // The material step is skipped only for ZaoXinQiang products in category
                        // 22290 and for DiaoDing products in category 22300; matching the sort or
                        // the category alone still lets it run.
                        if (proDto.proSort != ProduceSortList.defaultDiaoDing || proDto.CategoryID != 22300)
                        {
                            // Mini-version textures are set directly; otherwise DownLoadTexture
                            // runs as a nested coroutine and this one waits for it to finish.
                            if (proDto.isMiniVersion)
                            {
                                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_old3DGobj, proDto);
                            }
                            else
                            {
                                yield return CHouse3D_DragObject.current.DownLoadTexture(_old3DGobj, proDto);
                            }
                            // When the room DTO's ModelID or MakeupID differs from the new
                            // product's first model and first makeup, the DTO's own model and
                            // makeup are applied back onto the object and this coroutine waits;
                            // productPriceID must parse as an int.
                            if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                if (_croomProDto.ModelID != proDto.ModelList[0].ID
                                || _croomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                                {
                                    yield return ChangeProduct.Instance.ChangeProductModelAndMakeUp(_croomProDto.ModelID, _croomProDto.MakeupID, int.Parse(_croomProDto.productPriceID), _old3DGobj);
                                }
                            }
                        }
                    }
                    if (ShareMethods.is3D)
                    {
                        yield return new WaitForEndOfFrame();
                        // After another frame, in the open replace view, the session's clicked
                        // product becomes DrawWallSizeInfo's current selection: the XNT collider
                        // and its grandparent, which is the object root it was moved under.
                        if (CSencesController.Instance.IsOpenRelplacView)
                        {
                            if (_croomProDto.gUID == replaceProductData.productGUID)
                            {
                                DrawWallSizeInfo.current.currentXNT = xntGObj;
                                DrawWallSizeInfo.current.currentObj = xntGObj.transform.parent.parent.gameObject;
                                yield return new WaitForEndOfFrame();
                            }
                        }
                        else
                        {
                            //打开主3D界面的时候执行
                            if (DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.name.Contains(_croomProDto.gUID))
                            {
                                // Outside the replace view, a swapped product that is currently
                                // selected (matched by its GUID in the object name) is selected
                                // again through onTapChooseBegin on the new collider.
                                DrawWallSizeInfo.current.currentObj = null;
                                DrawWallSizeInfo.current.onTapChooseBegin(1, new Vector2(0, 0), xntGObj);
                            }
                        }
                    }
                }
            }
            else if (ShareMethods.GetProduct3DGObj(_croomProDto.gUID) != null)
            {
                // No model loaded (the maker's bundles are not decoded here): the 3D placeholder
                // takes the new product and its real size (length_width_height, mm).
                GameObject placeholder = ShareMethods.GetProduct3DGObj(_croomProDto.gUID);
                // The placeholder's FurnitureInfo3D, when present, takes the new Products and its
                // proSort so later lookups see the new product.
                FurnitureInfo3D info = placeholder.GetComponent<FurnitureInfo3D>();
                if (info != null)
                {
                    info.dtoParms = proDto;
                    info.myProSort = proDto.proSort;
                }
                BoxCollider box = placeholder.GetComponent<BoxCollider>();
                string[] size = _croomProDto.realSize.Split('_');
                if (box != null && size.Length > 2)
                {
                    // mmTo3D converts millimetres to scene units. With realSize "1200_600_800" the
                    // box becomes 1200, 800 and 600 times mmTo3D on x, y and z, and its centre
                    // rises by half the height so the box base sits at the object origin.
                    float mmTo3D = 1f / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    box.size = new Vector3(float.Parse(size[0]) * mmTo3D, float.Parse(size[2]) * mmTo3D, float.Parse(size[1]) * mmTo3D);
                    box.center = new Vector3(0f, box.size.y / 2f, 0f);
                }
            }
        }
        // Reached on every branch, including a skipped swap, so loading is reset about half a
        // second after the rebuild ends.
        yield return new WaitForSeconds(0.5f);
        CUserInterface.fnSetLoading("0");
    }

    /// 创建门/窗/洞
    public void createReplaceDoorWinHoleGObjIn3DCallback(Products proDto, RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto, GameObject _3DGObj, RoomWallDto _wall)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // The door, window or hole rebuild runs as a coroutine; one of the three DTOs is expected,
        // and door, then window, then hole takes precedence if more are passed.
        StartCoroutine(createReplaceDoorWinHoleGObjIn3D(proDto, _doorDto, _winDto, _holeDto, _3DGObj, _wall));
    }

    /// 异步创建门/窗/洞数据
    IEnumerator createReplaceDoorWinHoleGObjIn3D(Products proDto, RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto, GameObject _old3DGobj, RoomWallDto _wall)
    {
        //3D全部加载之后，开始加载模型
        yield return 0;
        //寻找模型路径
        string typeStr = proDto.ModelList[0].U3DFileUrl;
        // Same cache requirement as the product path; when the model is not in loaderObjectDic
        // nothing changes and loading is reset at once, with no half-second wait.
        if (typeStr != null && typeStr.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(typeStr))
        {
            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
            GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[typeStr]) as GameObject;
            ShareMethods.setModeTag(_3DGObj);
            //偷换碰撞体
            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
            string furnitureXNTName = "Furniture_XNT";
            GameObject xntGObj = null;
            FurnitureInfo3D oldFurnitureInfo3D = null;
            //清除旧的贴图和碰撞体
            for (int i = _old3DGobj.transform.childCount - 1; i >= 0; i--)
            {
                GameObject go = _old3DGobj.transform.GetChild(i).gameObject;
                // Before the swap the old root loses its children named MaskBorder, GetMeshPar,
                // _face1Parent and _face2Parent; the loop runs backwards because DestroyImmediate
                // shifts the indices.
                if (go.name == "MaskBorder"
                    || go.name == "GetMeshPar"
                    || go.name == "_face1Parent"
                    || go.name == "_face2Parent")
                {
                    DestroyImmediate(go);
                }
            }

            // As in the product path, every child of the first child is destroyed and the XNT
            // collider's FurnitureInfo3D is kept for copying.
            for (int i = _old3DGobj.transform.GetChild(0).childCount - 1; i >= 0; i--)
            {
                GameObject go = _old3DGobj.transform.GetChild(0).GetChild(i).gameObject;
                if (go.name.ToLower() == furnitureXNTName.ToLower() || go.name.ToLower().Contains("_xnt"))
                {
                    oldFurnitureInfo3D = go.GetComponent<FurnitureInfo3D>();
                }
                DestroyImmediate(go);
            }
            //复制新的碰撞体
            for (int i = _3DGObj.transform.GetChild(0).childCount - 1; i >= 0; i--)
            {
                GameObject go = _3DGObj.transform.GetChild(0).GetChild(i).gameObject;
                if (go.name.ToLower() == furnitureXNTName.ToLower() || go.name.ToLower().Contains("_xnt"))
                {
                    FurnitureInfo3D furnitureInfo3D = go.GetComponent<FurnitureInfo3D>();
                    if (furnitureInfo3D == null)
                    {
                        furnitureInfo3D = go.AddComponent<FurnitureInfo3D>();
                    }
                    furnitureInfo3D.myType = oldFurnitureInfo3D.myType;
                    furnitureInfo3D.myProGUID = oldFurnitureInfo3D.myProGUID;
                    furnitureInfo3D.myProSort = oldFurnitureInfo3D.myProSort;
                    furnitureInfo3D.furniture = oldFurnitureInfo3D.furniture;
                    furnitureInfo3D.dtoParms = proDto;
                    // Unlike the product path, parentWall is copied from the old collider instead
                    // of being looked up from a wall GUID.
                    furnitureInfo3D.parentWall = oldFurnitureInfo3D.parentWall;
                    xntGObj = go;
                }
                UnityEngine.Quaternion savedLocalRotation = go.transform.localRotation;
                Vector3 savedLocalPosition = go.transform.localPosition;
                Vector3 savedLocalScale = go.transform.localScale;
                // Local pose is saved and restored around the re-parent for the same reason as in
                // the product coroutine.
                go.transform.parent = _old3DGobj.transform.GetChild(0);
                go.transform.localScale = savedLocalScale;
                go.transform.localRotation = savedLocalRotation;
                go.transform.localPosition = savedLocalPosition;
            }
            yield return new WaitForEndOfFrame();
            DestroyImmediate(_3DGObj);
            //调整模型大小
            string[] originalSize = new string[] { "1000", "1000", "1000" };
            // These defaults give a ratio of 1 and flip "00" when no DTO was passed; otherwise the
            // first non-null of door, window and hole supplies sizes and FlipStatus.
            string[] realSize = new string[] { "1000", "1000", "1000" };
            //X镜像：	镜像 0 / 1
            //Y镜像：	镜像 0 / 1
            string flipStatus = "00";
            if (_doorDto != null)
            {
                originalSize = _doorDto.originalSize.Split('_');
                realSize = _doorDto.realSize.Split('_');
                flipStatus = _doorDto.FlipStatus;
            }
            else if (_winDto != null)
            {
                originalSize = _winDto.originalSize.Split('_');
                realSize = _winDto.realSize.Split('_');
                flipStatus = _winDto.FlipStatus;
            }
            else if (_holeDto != null)
            {
                originalSize = _holeDto.originalSize.Split('_');
                realSize = _holeDto.realSize.Split('_');
                flipStatus = _holeDto.FlipStatus;
            }
            float zScale = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
            float xScale = 1.0f;
            if (originalSize[2] != "0")
            {
                xScale = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
            }
            float yScale = 1.0f;
            if (originalSize[1] != "0")
            {
                yScale = float.Parse(realSize[1]) / float.Parse(originalSize[1]);
            }
            int playCubeXNum = 1;
            int playCubeZNum = 1;
            // GetFlipStatus turns the two-character FlipStatus into the X and Z factors; the 1
            // defaults are overwritten by the out parameters.
            ChangeDoorWin.changeDoorWin.GetFlipStatus(flipStatus, out playCubeXNum, out playCubeZNum);
            // x is real[0]/original[0] times playCubeXNum, y is real[2]/original[2], and z takes
            // playCubeZNum directly, so size index 1 does not affect this scale. Example: original
            // "900_240_2100" and real "1000_240_2100" give x of about 1.111 times playCubeXNum and
            // y of 1.
            _old3DGobj.transform.localScale = new UnityEngine.Vector3(float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]) * playCubeXNum, float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]), playCubeZNum);
            //设置材质
            if (proDto.isMiniVersion)
            {
                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_old3DGobj, proDto);
            }
            else
            {
                // The texture download is started as a separate coroutine and not awaited, so the
                // hole mesh and placement below run before the texture arrives.
                StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(_old3DGobj, proDto));
            }
            //生成挖孔
            DownloadAndCreateAssect.downloadAndCreateAssect.MakeWallHoleMesh(_old3DGobj);
            //计算起始点的转换
            RoomPointDto _sPoint = null;
            RoomPointDto _ePoint = null;
            // The wall's start and end points feed Set3DDoorWinHoleTransform, which places the
            // object from the DTO; the DTO's own wall GUIDs then drive the wall rebuild.
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _sPoint, out _ePoint);
            //重新赋值位置
            string wallGUID = null;
            string backWallGUID = null;
            if (_doorDto != null)
            {
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_old3DGobj, _doorDto, 1, _sPoint, _ePoint, proDto);
                wallGUID = _doorDto.wallGUID;
                backWallGUID = _doorDto.backWallGUID;
            }
            else if (_winDto != null)
            {
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_old3DGobj, _winDto, 1, _sPoint, _ePoint, proDto);
                wallGUID = _winDto.wallGUID;
                backWallGUID = _winDto.backWallGUID;
            }
            else if (_holeDto != null)
            {
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_old3DGobj, _holeDto, 1, _sPoint, _ePoint, proDto);
                wallGUID = _holeDto.wallGUID;
                backWallGUID = _holeDto.backWallGUID;
            }
            //重新创建这面墙和后面这面墙的挖孔
            if (!string.IsNullOrEmpty(wallGUID))
            {
                // The opening's wall and its back wall are each rebuilt only when they have data
                // and a 3D object; the front wall's mesh is recreated from the _wall argument, the
                // back wall's from its own data.
                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallGUID);
                if (wallData != null)
                {
                    if (ShareMethods.GetWall3DGObj(wallData) != null)
                    {
                        ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(wallData);
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
                    }
                }
            }
            if (!string.IsNullOrEmpty(backWallGUID))
            {
                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(backWallGUID);
                if (wallData != null)
                {
                    if (ShareMethods.GetWall3DGObj(wallData) != null)
                    {
                        ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(wallData);
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallData);
                    }
                }
            }
            // In 3D the selection is cleared and made again on the new XNT collider; xntGObj stays
            // null if the new model had no such child.
            if (ShareMethods.is3D)
            {
                yield return new WaitForEndOfFrame();
                DrawWallSizeInfo.current.currentObj = null;
                DrawWallSizeInfo.current.onTapChooseBegin(1, new Vector2(0, 0), xntGObj);
            }
        }
        // Unlike the product coroutine, loading is reset here right away with no half-second wait.
        CUserInterface.fnSetLoading("0");
    }

    /// 创建地面
    /// <param name="proDto">地面材质信息</param>
    /// <param name="insertUndoRedoStr">格式（是否插入撤销缓存+“_”+是否插入操作缓存）</param>
    /// <param name="curReplaceFloorID">弹出替换框时记录的ID</param>
    public void createReplaceFloorTexture(Products proDto, string insertUndoRedoStr, string curReplaceFloorID)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // insertUndoRedoStr is "GUID_flag" and must contain an underscore, since index 1 is read
        // directly. "r1_true" gives GUID "r1" and flag "true"; any flag other than the exact
        // lowercase "true" skips both the ID check and undo.
        string floorGUID = insertUndoRedoStr.Split('_')[0];
        string isInsertUndoRedo = insertUndoRedoStr.Split('_')[1];
        // The GUID is tried as a room first; if no room matches it is treated as a BoDaXian in the
        // else branch.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(floorGUID);
        if (roomDto != null)
        {
            // With the flag set, a product that no longer matches the picked ID
            // (curReplaceFloorID) aborts with the loading reset and no data change.
            if (isInsertUndoRedo == "true")
            {
                if (curReplaceFloorID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                // Undo is recorded only in 3D, and before any roomDto field is written below.
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFloorTexture, roomDto, null, null, proDto);
                }
            }
            // Room fields are written even when the texture later turns out not to be cached, in
            // which case nothing on screen changes.
            roomDto.floorTextureID = proDto.ID;
            roomDto.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
            if (roomDto.FloorTex == null)
            {
                roomDto.FloorTex = new MyTextureDto();
            }
            // A new texture GUID is made on every replacement; ParentGUID ties it back to the
            // room.
            roomDto.FloorTex.GUID = Guid.NewGuid().ToString();
            roomDto.FloorTex.ParentGUID = roomDto.gUID; //为了撤销别丢
            // isSameProduct stays true unless the previous floor product is found and has the same
            // proSort as the new one. When it stays true, size, angle and offset are reset;
            // otherwise the previous layout is kept, e.g. one DiZhuan tile replaced by another
            // keeps its TexSize, offset and angle.
            bool isSameProduct = true;
            if (!string.IsNullOrEmpty(roomDto.FloorTex.ProductID))
            {
                Products needChangeProductsDto = CSencesController.Instance.fnGetProducts(roomDto.FloorTex.ProductID);
                if (needChangeProductsDto != null && needChangeProductsDto.proSort == proDto.proSort)
                {
                    isSameProduct = false;
                }
            }
            if (isSameProduct)
            {
                // For DiZhuan and DiJiao sorts the size becomes 600_600 and for any other sort
                // 2048_2048, whichever nested case is taken, the 699_699 one included.
                if (string.IsNullOrEmpty(roomDto.FloorTex.TexSize) || string.IsNullOrEmpty(roomDto.FloorTex.ProductID))
                {
                    //新的砖类产品默认为600mm
                    if (proDto.proSort == ProduceSortList.defaultDiZhuanID
                        || proDto.proSort == ProduceSortList.defaultDiJiaoID)
                    {
                        roomDto.FloorTex.TexSize = "600_600";
                    }
                    else
                    {
                        roomDto.FloorTex.TexSize = "2048_2048";
                    }
                }
                else
                {
                    if (roomDto.FloorTex.TexSize == "699_699")
                    {
                        if (proDto.proSort == ProduceSortList.defaultDiZhuanID
                               || proDto.proSort == ProduceSortList.defaultDiJiaoID)
                        {
                            roomDto.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            roomDto.FloorTex.TexSize = "2048_2048";
                        }
                    }
                    else
                    {
                        if (proDto.proSort == ProduceSortList.defaultDiZhuanID
                        || proDto.proSort == ProduceSortList.defaultDiJiaoID)
                        {
                            roomDto.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            roomDto.FloorTex.TexSize = "2048_2048";
                        }
                    }
                }
                roomDto.FloorTex.TexAngle = 0;
                roomDto.FloorTex.TexOffset = "0_0";
            }

            // ProductID is written only after the comparison above, which needs the previous
            // value.
            roomDto.FloorTex.ProductID = proDto.ID;
            Texture2D tex = null;
            // Textures are not downloaded here: only a URL longer than five characters that is
            // already a key in textureAssetDic is used, and a failed lookup is logged and leaves
            // tex null.
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            if (tex != null)
            {

                GameObject _2DBox = ShareMethods.GetFloorGObj(roomDto.gUID);
                GameObject _3DBox = null;
                ShareMethods.GetRoom3DFloorByRoomGUID(roomDto.gUID, out _3DBox);
                // Three cases by the new product's sort: DiBan rebuilds the 2D and 3D floor meshes
                // to the room size, DiZhuan and DiJiao only swap textures, and other sorts skip
                // straight to the 3D UV step that follows this block.
                if (proDto.proSort == ProduceSortList.defaultDiBanID)
                {
                    if (_2DBox != null)
                    {
                        // The 2D floor outline is rebuilt from the room's points; the room's width
                        // and height then drive both mesh refreshes.
                        List<Vector2> v2s = DrawHouseImage.current.getRoomFloorPointV2s(roomDto, true, false, true);
                        ShareMethods.RefreshFloor(_2DBox, v2s);
                    }
                    float width;
                    float height;
                    ChangeFloorMaterial.getFloorWidthAndHeight(roomDto, out width, out height);

                    if (_3DBox != null)
                    {
                        ChangeFloorMaterial.changeFloorMaterial(_3DBox);
                        _3DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        ShareMethods.Refresh3DFloorMesh(_3DBox, width, height, true);
                    }
                    if (_2DBox != null)
                    {
                        ChangeFloorMaterial.changeFloorMaterial(_2DBox, true);
                        // The 2D shader depends on whether GlobalObject.facsimileTexture is
                        // active: inactive gives Custom/RotateUVs with _Alpha 1, active gives
                        // Custom/RotateUVs_Alpha with _Alpha 100/255, about 0.39, when the
                        // material has that property.
                        if (!GlobalObject.facsimileTexture.activeSelf)
                        {
                            if (_2DBox.GetComponent<UnityEngine.Renderer>().material.HasProperty("_Alpha"))
                            {
                                _2DBox.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Alpha", 1f);
                            }
                            _2DBox.GetComponent<UnityEngine.Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                        }
                        else
                        {
                            _2DBox.GetComponent<UnityEngine.Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            if (_2DBox.GetComponent<UnityEngine.Renderer>().material.HasProperty("_Alpha"))
                            {
                                _2DBox.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Alpha", 100f / 255);
                            }
                        }
                        _2DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        ShareMethods.Refresh2DFloorMesh(_2DBox, width, height);

                        // Offset and angle are pushed as prefixed commands: "0_" plus TexOffset
                        // ("0_0_0" after a reset) and, for a non-zero angle, "2_" plus the angle,
                        // e.g. 90 gives "2_90".
                        if (roomDto.FloorTex != null && roomDto.FloorTex.ProductID != null && roomDto.FloorTex.ProductID.Length > 0)
                        {
                            if (roomDto.FloorTex.TexOffset != null && roomDto.FloorTex.TexOffset.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_2DBox, "0_" + roomDto.FloorTex.TexOffset);
                            }
                            if (roomDto.FloorTex.TexAngle != 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_2DBox, "2_" + roomDto.FloorTex.TexAngle.ToString());
                            }
                        }
                    }
                }
                else if (proDto.proSort == ProduceSortList.defaultDiZhuanID || proDto.proSort == ProduceSortList.defaultDiJiaoID)
                {
                    float xee = 1f;
                    float zee = 1f;
                    if (roomDto.FloorTex != null && !string.IsNullOrEmpty(roomDto.FloorTex.TexSize) && roomDto.FloorTex.TexSize.Split('_').Length == 2)
                    {
                        xee = float.Parse(roomDto.FloorTex.TexSize.Split('_')[0]);
                        zee = float.Parse(roomDto.FloorTex.TexSize.Split('_')[1]);
                    }

                    if (_3DBox != null && _3DBox.GetComponent<UnityEngine.Renderer>() != null && _3DBox.GetComponent<UnityEngine.Renderer>().material != null)
                    {
                        ChangeFloorMaterial.changeFloorMaterial(_3DBox);
                        _3DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                    }
                    if (_2DBox != null && _2DBox.GetComponent<UnityEngine.Renderer>() != null && _2DBox.GetComponent<UnityEngine.Renderer>().material != null)
                    {
                        ChangeFloorMaterial.changeFloorMaterial(_2DBox, true);
                        _2DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 2");

                    if (roomDto != null && _2DBox != null && roomDto.FloorTex != null && !string.IsNullOrEmpty(roomDto.FloorTex.ProductID) && !string.IsNullOrEmpty(roomDto.FloorTex.TexSize))
                    {
                        if (int.Parse(roomDto.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                        {
                            string[] size = roomDto.FloorTex.TexSize.Split('_');
                            xee = float.Parse(size[0]);
                            zee = float.Parse(size[1]);
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 3");
                    // Same offset and angle commands for tiles, applied to the 2D box only.
                    if (roomDto != null && _2DBox != null && roomDto.FloorTex != null && !string.IsNullOrEmpty(roomDto.FloorTex.ProductID))
                    {
                        if (roomDto.FloorTex.TexOffset != null && roomDto.FloorTex.TexOffset.Length > 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(_2DBox, "0_" + roomDto.FloorTex.TexOffset);
                        }
                        if (roomDto.FloorTex.TexAngle != 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(_2DBox, "2_" + roomDto.FloorTex.TexAngle.ToString());
                        }
                    }
                    // Same shader choice as the DiBan case, with renderer and material checked
                    // first.
                    if (!GlobalObject.facsimileTexture.activeSelf)
                    {
                        if (_2DBox != null && _2DBox.GetComponent<UnityEngine.Renderer>() != null && _2DBox.GetComponent<UnityEngine.Renderer>().material != null)
                        {
                            if (_2DBox.GetComponent<UnityEngine.Renderer>().material.HasProperty("_Alpha"))
                            {
                                _2DBox.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Alpha", 1f);
                            }
                            _2DBox.GetComponent<UnityEngine.Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                        }
                    }
                    else
                    {
                        if (_2DBox != null && _2DBox.GetComponent<UnityEngine.Renderer>() != null && _2DBox.GetComponent<UnityEngine.Renderer>().material != null)
                        {
                            _2DBox.GetComponent<UnityEngine.Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            if (_2DBox.GetComponent<UnityEngine.Renderer>().material.HasProperty("_Alpha"))
                            {
                                _2DBox.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Alpha", 100f / 255);
                            }
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null 222");
                // Once a texture was found, the 3D floor gets offset ("0_"), size ("1_", e.g.
                // "1_600_600") and any non-zero angle ("2_"), whatever the sort.
                if (roomDto != null && roomDto.FloorTex != null && !string.IsNullOrEmpty(roomDto.FloorTex.ProductID))
                {
                    if (roomDto.FloorTex.TexOffset != null && roomDto.FloorTex.TexOffset.Length > 0)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(_3DBox, "0_" + roomDto.FloorTex.TexOffset);
                    }
                    if (roomDto.FloorTex.TexSize != null && roomDto.FloorTex.TexSize.Length > 0)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(_3DBox, "1_" + roomDto.FloorTex.TexSize);
                    }
                    if (roomDto.FloorTex.TexAngle != 0)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(_3DBox, "2_" + roomDto.FloorTex.TexAngle.ToString());
                    }
                }
            }
        }
        else
        {
            // 是否为波打线
            Texture2D tex = null;
            // BoDaXian path: the texture is looked up first, and nothing happens, undo included,
            // unless both the BoDaXian and a cached texture are found.
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            BoDaXianDto boDa = ShareMethods.GetBoDaXianDtoByGUID(floorGUID);
            if (boDa != null && tex != null)
            {
                // Same picked-ID check and 3D-only undo as the room path, again before any field
                // changes.
                if (isInsertUndoRedo == "true")
                {
                    if (curReplaceFloorID != proDto.ID)
                    {
                        CUserInterface.fnSetLoading("0");
                        return;
                    }
                    if (ShareMethods.is3D)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddBoDaXianFloorTexture, null, boDa, null, proDto);
                    }
                }

                //波打线单独处理贴图是否超出显示
                foreach (var uploadImageDto in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    // Custom images whose WallGUID is this BoDaXian's GUID get State 1, unless
                    // they are already at 1 or use JuZhong display.
                    if (uploadImageDto == null || uploadImageDto.State == 1 || uploadImageDto.ShowType == CustomImageType.JuZhong)
                    {
                        continue;
                    }
                    if (uploadImageDto.WallGUID == boDa.GUID)
                    {
                        uploadImageDto.State = 1;
                    }
                }

                // Size rules differ from the room path: no size or no previous product gives the
                // default by sort; a 699_699 size becomes 600_600 only for DiZhuan and DiJiao;
                // otherwise the default applies unless the previous product has the same proSort,
                // which keeps the size. Offset and angle are never reset here.
                if (boDa.FloorTex == null)
                {
                    boDa.FloorTex = new MyTextureDto();
                }
                //新的砖产品一般为两种规格 .如果用户选择的此前已替换过同种砖产品，尽量保留上一次选择的规格，否则按默认

                if (string.IsNullOrEmpty(boDa.FloorTex.TexSize) || string.IsNullOrEmpty(boDa.FloorTex.ProductID))
                {
                    if (proDto.proSort == ProduceSortList.defaultDiZhuanID
                        || proDto.proSort == ProduceSortList.defaultDiJiaoID)
                    {
                        boDa.FloorTex.TexSize = "600_600";
                    }
                    else
                    {
                        boDa.FloorTex.TexSize = "2048_2048";
                    }
                }
                else
                {
                    if (boDa.FloorTex.TexSize == "699_699"
                        && (proDto.proSort == ProduceSortList.defaultDiZhuanID
                        || proDto.proSort == ProduceSortList.defaultDiJiaoID))
                    {
                        boDa.FloorTex.TexSize = "600_600";
                    }
                    else
                    {
                        bool isSameProduct = true;
                        if (!string.IsNullOrEmpty(boDa.FloorTex.ProductID))
                        {
                            Products needChangeProductsDto = CSencesController.Instance.fnGetProducts(boDa.FloorTex.ProductID);
                            if (needChangeProductsDto != null && needChangeProductsDto.proSort == proDto.proSort)
                            {
                                isSameProduct = false;
                            }
                        }
                        if (isSameProduct)
                        {
                            if (proDto.proSort == ProduceSortList.defaultDiZhuanID
                            || proDto.proSort == ProduceSortList.defaultDiJiaoID)
                            {
                                boDa.FloorTex.TexSize = "600_600";
                            }
                            else
                            {
                                boDa.FloorTex.TexSize = "2048_2048";
                            }
                        }
                    }
                }
                boDa.FloorTex.ProductID = proDto.ID;
                // Objects are found by the BoDaXian GUID under the 2D and 3D parents, and only
                // their main texture changes.
                GameObject _2DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDa.GUID);
                GameObject _3DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDa.GUID);
                //修改波打线材质
                if (_3DBox != null)
                {
                    _3DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                }
                if (_2DBox != null)
                {
                    _2DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                }
            }
        }
        // Shared exit: loading is reset whether the GUID matched a room, a BoDaXian or neither.
        CUserInterface.fnSetLoading("0");
    }

    /// 创建天花
    /// <param name="proDto">天花材质信息</param>
    /// <param name="insertUndoRedoStr">格式（是否插入撤销缓存+“_”+是否插入操作缓存）</param>
    /// <param name="curReplaceFloorID">弹出替换框时记录的ID</param>
    public void createReplaceCeilingTexture(Products proDto, string insertUndoRedoStr, string curReplaceFloorID)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // Same "GUID_flag" key as the floor; if the GUID names no room, only the loading reset
        // runs.
        string ceilingGUID = insertUndoRedoStr.Split('_')[0];
        string isInsertUndoRedo = insertUndoRedoStr.Split('_')[1];
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ceilingGUID);
        if (roomDto != null)
        {
            if (isInsertUndoRedo == "true")
            {
                // Picked-ID check, then a 3D undo entry of type AddDingQiOrKouBan before the
                // ceiling fields change.
                if (curReplaceFloorID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingQiOrKouBan, roomDto, null, null, "", null);
                }
            }
            // The texture GUID is made only when CeilingTex is first created, so later
            // replacements keep it, unlike the floor, which gets a new one each time.
            if (roomDto.CeilingTex == null)
            {
                roomDto.CeilingTex = new MyTextureDto();
                roomDto.CeilingTex.GUID = Guid.NewGuid().ToString();
            }

            // Every replacement resets colour, size, offset and angle; KouBan products then get a
            // fixed 300_300 size. The URL is taken from FloorTexturedownloadURL, as for floors.
            roomDto.CeilingTex.TexColor = "1_1_1";
            roomDto.CeilingTex.ParentGUID = roomDto.gUID; //为了撤销别丢
            roomDto.CeilingTex.TexSize = "1_1";
            roomDto.CeilingTex.TexOffset = "0_0";
            roomDto.CeilingTex.TexAngle = 0;
            roomDto.CeilingTex.ProductID = proDto.ID;
            roomDto.ceilingTextureID = proDto.ID;
            roomDto.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;
            //扣板只能是 300 300
            if (proDto.proSort == ProduceSortList.defaultKouBan)
            {
                roomDto.CeilingTex.TexSize = "300_300";
            }
            // Only the 3D ceiling is retextured, and only with a cached texture; the data above is
            // kept either way.
            Texture2D tex = null;
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            if (tex != null)
            {
                GameObject _3DBox = null;
                ShareMethods.GetRoom3DCeilByRoomGUID(roomDto.gUID, out _3DBox);
                if (_3DBox != null)
                {
                    if (_3DBox.GetComponent<UnityEngine.Renderer>() != null && _3DBox.GetComponent<UnityEngine.Renderer>().material != null)
                    {
                        ChangeFloorMaterial.changeFloorMaterial(_3DBox);
                        _3DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                    }
                }
            }
        }
        CUserInterface.fnSetLoading("0");
    }

    /// 创建墙体
    /// <param name="proDto">墙体材质信息</param>
    /// <param name="insertUndoRedoStr">格式（是否插入撤销缓存+“_”+是否插入操作缓存）</param>
    /// <param name="curReplaceWallID">弹出替换框时记录的ID</param>
    public void createReplaceWallPaperTexture(Products proDto, string insertUndoRedoStr, string curReplaceWallID)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // Three parts ("wallGUID_A_true") select a wall side and two parts ("yaoXianGUID_true")
        // select a YaoXian; any other count only resets loading.
        string[] listStr = insertUndoRedoStr.Split('_');
        if (listStr.Length == 3)
        {
            // A missing wall or an uncached texture skips everything, undo included.
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(listStr[0]);
            string wallAorB = listStr[1];
            string isInsertUndoRedo = insertUndoRedoStr.Split('_')[2];
            Texture2D tex = null;

            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            if (wallDto != null && tex != null)
            {
                if (isInsertUndoRedo == "true")
                {
                    // E.g. wall "w1", side "A" and product "88" give "w1_A_88"; any side value
                    // other than "A" is treated as B.
                    string indo_redoStr = ""; ;
                    if (wallAorB == "A")
                    {
                        indo_redoStr = wallDto.gUID + "_A_" + proDto.ID;
                    }
                    else
                    {
                        indo_redoStr = wallDto.gUID + "_B_" + proDto.ID;
                    }
                    // The picked ID must match "wallGUID_A|B_productID" exactly. This early return
                    // also clears the loading indicator.
                    if (curReplaceWallID != indo_redoStr)
                    {
                        CUserInterface.fnSetLoading("0");
                        return;
                    }
                    // Undo is recorded only in 3D, before the wall fields change.
                    if (ShareMethods.is3D)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, wallDto);
                    }
                }

                GameObject _3DWall = ShareMethods.GetWall3DGObj(wallDto);
                GameObject wallMesh = null;
                wallDto.isTextureA = 1;//替换墙纸后此项属性需要关闭贴图融合
                // The edited side's CreateStatus is set to 0 here and back to 1 once its meshes
                // get the texture below; the other side's status decides whether it is painted as
                // well.
                if (wallAorB == "A")
                {
                    wallDto.WallmeshATextureID = proDto.ID;
                    wallDto.WallMeshATex.ProductID = proDto.ID;
                    wallDto.WallmeshAcolor = ""; //设置为"" 是为了下次用户切换颜色的时候 是根据ProductID判断 而不是颜色判断
                    wallDto.WallMeshATex.TexColor = "";
                    wallDto.CreateStatus_MeshA = 0;
                    // The side mesh is found by name under the 3D wall and must exist, since its
                    // renderer and name are used below.
                    wallMesh = ShareMethods.GetSubGameObjectBySubName(_3DWall, "WallMesh_A");
                    GameObject[] wallMesh_A_panding = ShareMethods.GetSubGameObjectsBySubName(_3DWall, "WallMesh_A_panding");
                }
                else
                {
                    wallDto.WallmeshBTextureID = proDto.ID;
                    wallDto.WallMeshBTex.ProductID = proDto.ID;
                    wallDto.WallmeshBcolor = "";//设置为"" 是为了下次用户切换颜色的时候 是根据ProductID判断 而不是颜色判断
                    wallDto.WallMeshBTex.TexColor = "";
                    wallDto.CreateStatus_MeshB = 0;
                    wallMesh = ShareMethods.GetSubGameObjectBySubName(_3DWall, "WallMesh_B");
                    GameObject[] wallMesh_B_panding = ShareMethods.GetSubGameObjectsBySubName(_3DWall, "WallMesh_B_panding");
                }
                Vector2 textureScale = wallMesh.GetComponent<UnityEngine.Renderer>().material.mainTextureScale;

                //墙纸替换时，对墙纸越界单独处理
                foreach (var uploadImageDto in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    // Custom images on this wall side (same WallGUID and mesh name) get State 1
                    // unless already at 1 or shown as JuZhong.
                    if (uploadImageDto == null || uploadImageDto.State == 1 || uploadImageDto.ShowType == CustomImageType.JuZhong)
                    {
                        continue;
                    }
                    if (uploadImageDto.WallGUID == wallDto.gUID && uploadImageDto.WallMeshName == wallMesh.name)
                    {
                        uploadImageDto.State = 1;
                    }
                }

                //为了修补贴图不切换的问题（因为 修改的时候 只是大小不一样 并没有改变产品ID和颜色属性值）
                wallMesh.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;

                //  3d部分
                float fangDa = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));

                // For a side mesh whose name lacks "_panding", every sibling with the same name
                // takes the texture too.
                if (!wallMesh.name.ToLower().Contains("_panding"))
                {
                    GameObject[] wallMeshList = ShareMethods.GetSubGameObjectsBySubName(wallMesh.transform.parent.gameObject, wallMesh.name);
                    if (wallMeshList != null)
                    {
                        foreach (GameObject go in wallMeshList)
                        {
                            if (go != null && go.GetComponent<UnityEngine.Renderer>() != null)
                            {
                                go.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                            }
                        }
                        // A name containing "_a" counts as side A. If the other side still has
                        // CreateStatus 0 and holds the same texture ID, it is painted too:
                        // replacing A with "88" while B already holds "88" at status 0 textures
                        // both and marks both 1.
                        if (wallMesh.name.ToLower().Contains("_a"))
                        {
                            wallDto.CreateStatus_MeshA = 1;
                            if (wallDto.CreateStatus_MeshB == 0 && wallDto.WallmeshBTextureID == wallDto.WallmeshATextureID)
                            {
                                GameObject[] wallMeshB = ShareMethods.GetSubGameObjectsBySubName(wallMesh.transform.parent.gameObject, "WallMesh_B");
                                if (wallMeshB != null)
                                {
                                    foreach (GameObject go in wallMeshB)
                                    {
                                        if (go != null && go.GetComponent<UnityEngine.Renderer>() != null)
                                        {
                                            go.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                                        }
                                    }
                                }
                                wallDto.CreateStatus_MeshB = 1;
                            }
                        }
                        else
                        {
                            wallDto.CreateStatus_MeshB = 1;
                            if (wallDto.CreateStatus_MeshA == 0 && wallDto.WallmeshBTextureID == wallDto.WallmeshATextureID)
                            {
                                GameObject[] wallMeshA = ShareMethods.GetSubGameObjectsBySubName(wallMesh.transform.parent.gameObject, "WallMesh_A");
                                if (wallMeshA != null)
                                {
                                    foreach (GameObject go in wallMeshA)
                                    {
                                        if (go != null && go.GetComponent<UnityEngine.Renderer>() != null)
                                        {
                                            go.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                                        }
                                    }
                                }
                                wallDto.CreateStatus_MeshA = 1;
                            }
                        }

                        // fangDa starts as the clicked room's height and drops to the lowest
                        // MarginFloor, divided by exceptNum and furnitureScale, among live
                        // YaoXians on this side; the side is matched on the text after the first
                        // underscore, so "WallMesh_A" matches WallMeshName "a" in any case.
                        foreach (YaoXianDto item in wallDto.YaoXianList)
                        {
                            if (item.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (wallMesh.name.Split('_')[1].ToLower() == item.WallMeshName.ToLower())
                            {
                                if (((float)item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale) < fangDa)
                                {
                                    fangDa = (float)item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                                }
                            }
                        }
                    }
                }

                //注释和墙饰线为了适应哪边的和哪边墙脸平齐而走
                DownloadAndCreateAssect.downloadAndCreateAssect.changeWallDoorWinHoleBorderWallTex(wallDto, tex, fangDa, false, proDto);
                // Border trims and the wall mesh both receive the same texture, fangDa and
                // product.
                ShareMethods.Refresh3DWallMesh(wallMesh, tex, fangDa, false, proDto);
            }
        }
        else if (listStr.Length == 2)
        {
            YaoXianDto yaoxianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(listStr[0]);
            // The YaoXian is looked up before the flag check; with the flag set, its undo entry
            // holds a JSON snapshot taken before WallTex is edited, so the snapshot keeps the
            // prior texture fields.
            if (listStr[1] == "true")
            {
                // For a YaoXian, the picked ID must be "yaoXianGUID_productID". A mismatch clears
                // the loading indicator and returns.
                if (curReplaceWallID != yaoxianDto.GUID + "_" + proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    List<string> listStr2 = new List<string>();
                    listStr2.Add(JsonConvert.SerializeObject(yaoxianDto));
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_ChangeYaoXianWallTexture, null, null, null, null, listStr2);
                }
            }
            Texture2D tex = null;
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            if (tex != null)
            {
                // WallTex is created on first use; the 3D objects are then found by its GUID, both
                // directly and under yaoXianParent with the "panding1" and "panding2" suffixes.
                if (yaoxianDto.WallTex == null)
                {
                    yaoxianDto.WallTex = new MyTextureDto();
                }
                yaoxianDto.WallTex.ProductID = proDto.ID;
                yaoxianDto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                yaoxianDto.WallTex.TexColor = null;
                GameObject _3DWall = ShareMethods.GetProduct3DGObj(yaoxianDto.WallTex.GUID);
                if (_3DWall != null)
                {
                    if (_3DWall.GetComponent<UnityEngine.Renderer>() != null)
                    {
                        if (_3DWall.GetComponent<UnityEngine.Renderer>().materials != null)
                        {
                            _3DWall.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        }
                    }
                }
                GameObject _3DZheXianWall = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoxianDto.WallTex.GUID + "panding1");
                if (_3DZheXianWall != null)
                {
                    if (_3DZheXianWall.GetComponent<UnityEngine.Renderer>() != null)
                    {
                        if (_3DZheXianWall.GetComponent<UnityEngine.Renderer>().materials != null)
                        {
                            _3DZheXianWall.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        }
                    }
                }
                GameObject _3DZheXianWall2 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoxianDto.WallTex.GUID + "panding2");
                if (_3DZheXianWall2 != null)
                {
                    if (_3DZheXianWall2.GetComponent<UnityEngine.Renderer>() != null)
                    {
                        if (_3DZheXianWall2.GetComponent<UnityEngine.Renderer>().materials != null)
                        {
                            _3DZheXianWall2.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        }
                    }
                }
            }
        }
        // Shared exit for both key shapes and for keys of any other part count.
        CUserInterface.fnSetLoading("0");
    }

    /// 创建踢脚线或顶线
    public void createReplaceTiJiaoXianOrDingXianTexture(Products proDto, string insertUndoRedoStr, string curReplaceTiJiaoXianID, string curReplaceDingXianID)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // Five parts: index 0 is the room GUID and index 4 the flag, e.g. "r1_x_y_z_true"; the
        // middle parts are not read here.
        string[] listStr = insertUndoRedoStr.Split('_');
        if (listStr.Length == 5)
        {
            string roomGUID = listStr[0];
            string isInsertUndoRedo = listStr[4];
            //查出此房间下的所有工艺顶线与踢脚线
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
            // Every live wall listed by the room is collected, together with a JSON snapshot taken
            // before any change for the undo entry; the room GUID must resolve, as WallGUIDList is
            // read from it.
            List<string> roomWallGuids = new List<string>();
            //查出来的实际墙体 与 墙guid 对应
            List<RoomWallDto> rooms = new List<RoomWallDto>();
            foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
            {
                if (wallDto == null || wallDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (roomDto.WallGUIDList.Contains(wallDto.gUID))
                {
                    rooms.Add(wallDto);
                    roomWallGuids.Add(JsonConvert.SerializeObject(wallDto));
                }
            }
            // The picked-ID check applies per sort: a TiJiaoXian product is checked against
            // curReplaceTiJiaoXianID and a DingXian product against curReplaceDingXianID; products
            // of other sorts pass both checks and record no undo.
            if (isInsertUndoRedo == "true")
            {
                if (proDto.proSort == ProduceSortList.defaultTiJiaoXian && curReplaceTiJiaoXianID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (proDto.proSort == ProduceSortList.defaultDingXian && curReplaceDingXianID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddTiJiaoXian, null, null, roomWallGuids);
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingXian, null, null, roomWallGuids);
                    }
                }
            }
            // For each wall the side is chosen by which mesh faces this room, with A checked
            // first. The ID field is set, the bands are rebuilt from data, and the rebuilt band
            // parents for that side are fetched; a wall matching neither side keeps null parents
            // and gets nothing.
            foreach (RoomWallDto wallDto in rooms)
            {
                GameObject aTiJiaoParent = null;
                GameObject aDingParent = null;
                GameObject bTiJiaoParent = null;
                GameObject bDingParent = null;
                GameObject cornerTiJiaoParent = null;
                GameObject cornerDingParent = null;
                //设置数据
                if (wallDto.WallmeshARoomGuid == roomGUID)
                {
                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        wallDto.WallMeshATiJiaoXianID = proDto.ID;
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        wallDto.WallMeshADingXianID = proDto.ID;
                    }
                    CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wallDto, ShareMethods.GetWall3DGObj(wallDto));   // its bands, which take the texture below
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wallDto.gUID, "a", out aTiJiaoParent, out aDingParent, out bTiJiaoParent, out bDingParent, out cornerTiJiaoParent, out cornerDingParent);
                }
                else if (wallDto.WallmeshBRoomGuid == roomGUID)
                {
                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        wallDto.WallMeshBTiJiaoXianID = proDto.ID;
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        wallDto.WallMeshBDingXianID = proDto.ID;
                    }
                    CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wallDto, ShareMethods.GetWall3DGObj(wallDto));   // its bands, which take the texture below
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wallDto.gUID, "b", out aTiJiaoParent, out aDingParent, out bTiJiaoParent, out bDingParent, out cornerTiJiaoParent, out cornerDingParent);
                }
                //修改踢脚线
                if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    // Each found parent, side and corner alike, gets its own texture coroutine on
                    // this component, not awaited, so the loading reset at the end can run before
                    // the textures arrive.
                    if (aTiJiaoParent != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, aTiJiaoParent));
                    }

                    if (bTiJiaoParent != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, bTiJiaoParent));
                    }

                    if (cornerTiJiaoParent != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, cornerTiJiaoParent));
                    }
                }
                //修改顶部
                else if (proDto.proSort == ProduceSortList.defaultDingXian)
                {
                    if (aDingParent != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, aDingParent));
                    }

                    if (bDingParent != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, bDingParent));
                    }

                    if (cornerDingParent != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, cornerDingParent));
                    }
                }
            }
        }
        CUserInterface.fnSetLoading("0");
    }

    /// 波打线
    public void createReplaceBoDaXianTexture(Products proDto, string insertUndoRedoStr, string curReplaceBoDaXianID)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // Two parts, "wallGUID_flag"; the BoDaXian is found by wall GUID and must exist, as its
        // texture fields are written directly.
        string[] listStr = insertUndoRedoStr.Split('_');
        if (listStr.Length == 2)
        {
            string wallGUID = listStr[0];
            string isInsertUndoRedo = listStr[1];
            BoDaXianDto boDa = ShareMethods.GetBoDaXianDtoByWallGUID(wallGUID);
            // Picked-ID check, then 3D undo before any texture field changes.
            if (isInsertUndoRedo == "true")
            {
                if (curReplaceBoDaXianID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_ChangeBoDaXianTexture, null, boDa, "");
                }
            }
            boDa.BoDaXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            boDa.BoDaXianTex.ProductID = proDto.ID;
            boDa.BoDaXianTex.AroundCornerURL = proDto.AroundCornerURL;
            boDa.BoDaXianTex.AroundCornerResourceSize = proDto.AroundCornerResourceSize;

            // The BoDaXian is rebuilt from the updated data first; the textures below go to the
            // objects found by GUID after that rebuild.
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(boDa, false);
            //贴图文件
            Texture2D tex = null;
            // Here any non-empty cached URL is accepted, while the other texture methods also
            // require more than five characters.
            if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            // Each live BoDaXian wall segment, found by its GUID under the 2D and 3D parents, gets
            // the main texture.
            if (tex != null && boDa.BoDaXianWalls != null && boDa.BoDaXianWalls.Count > 0)
            {
                foreach(var item in boDa.BoDaXianWalls)
                {
                    if (item == null || item.DeleteStatus == 1)
                    {
                        continue;
                    }
                    GameObject _2DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, item.GUID);
                    GameObject _3DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, item.GUID);
                    if (_2DBox != null)
                    {
                        if (_2DBox.GetComponent<UnityEngine.Renderer>() != null && _2DBox.GetComponent<UnityEngine.Renderer>().material != null)
                        {
                            _2DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        }
                    }
                    if (_3DBox != null)
                    {
                        if (_3DBox.GetComponent<UnityEngine.Renderer>() != null && _3DBox.GetComponent<UnityEngine.Renderer>().material != null)
                        {
                            _3DBox.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                        }
                    }
                }
            }
            Texture2D texCorner = null;
            if (!string.IsNullOrEmpty(proDto.AroundCornerURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.AroundCornerURL))
            {
                try
                {
                    texCorner = ShareMethods.shareMethods.textureAssetDic[proDto.AroundCornerURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            //修改拐角点
            if (boDa.BoDaXianPoints != null && boDa.BoDaXianPoints.Count > 0)
            {
                // Every corner point is handled: with a cached corner texture its 2D and 3D
                // objects are retextured; without one (no AroundCornerURL or not cached) they are
                // destroyed at once, so a product without a corner image leaves no corner pieces.
                for (int w = 0; w < boDa.BoDaXianPoints.Count; w++)
                {
                    GameObject _3DBoDaXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDa.BoDaXianPoints[w].GUID);
                    if (_3DBoDaXian != null)
                    {
                        if (texCorner != null)
                        {
                            if (_3DBoDaXian.GetComponent<UnityEngine.Renderer>() != null && _3DBoDaXian.GetComponent<UnityEngine.Renderer>().material != null)
                            {
                                _3DBoDaXian.GetComponent<UnityEngine.Renderer>().material.mainTexture = texCorner;
                            }
                        }
                        else
                        {
                            UnityEngine.Object.DestroyImmediate(_3DBoDaXian);
                        }
                    }
                    GameObject _2DBoDaXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDa.BoDaXianPoints[w].GUID);
                    if (_2DBoDaXian != null)
                    {
                        if (texCorner != null)
                        {
                            if (_2DBoDaXian.GetComponent<UnityEngine.Renderer>() != null && _2DBoDaXian.GetComponent<UnityEngine.Renderer>().material != null)
                            {
                                _2DBoDaXian.GetComponent<UnityEngine.Renderer>().material.mainTexture = texCorner;
                            }
                        }
                        else
                        {
                            UnityEngine.Object.DestroyImmediate(_2DBoDaXian);
                        }
                    }
                }
            }
        }
        CUserInterface.fnSetLoading("0");
    }

    /// 创建腰线
    public void createReplaceYaoXianTexture(Products proDto, string insertUndoRedoStr, string curReplaceYaoXianID)
    {
        //替换的时候，直接将产品的下载状态置为完成回调状态。这样会去掉下载产品白模的显示问题。
        if (ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // Two parts, "yaoXianGUID_flag"; any other count only resets loading.
        string[] listStr = insertUndoRedoStr.Split('_');
        if (listStr.Length == 2)
        {
            YaoXianDto yaoDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(listStr[0]);
            // With the flag set, the picked ID must equal the product ID, and the 3D undo entry is
            // recorded before the texture fields are written.
            if (listStr[1] == "true")
            {
                if (curReplaceYaoXianID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_YaoXianTexture, yaoDto);
                }
            }
            // URL and ID are written even when the texture is not cached; only the object under
            // yaoXianParent named by the YaoXian GUID is retextured.
            yaoDto.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            yaoDto.YaoXianTex.ProductID = proDto.ID;
            //贴图文件
            Texture2D tex = null;
            if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    tex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            if (tex != null)
            {
                GameObject go = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoDto.GUID);
                if (go != null)
                {
                    if (go.GetComponent<UnityEngine.Renderer>() != null && go.GetComponent<UnityEngine.Renderer>().material != null)
                    {
                        go.GetComponent<UnityEngine.Renderer>().material.mainTexture = tex;
                    }
                }
            }
        }
        // Shared exit: loading is reset whether or not the key had two parts.
        CUserInterface.fnSetLoading("0");
    }
}
